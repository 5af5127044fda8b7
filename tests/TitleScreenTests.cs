using System.IO;
using Xunit;

public class TitleScreenTests
{
	[Fact]
	public void TitleScreenShowsVersionAndMakesANewProject()
	{
		using (var run = new GameRun())
		{
			string look = run.Look();
			Assert.Contains("Canvas/VersionText: Version 2.3.5", look);
			Assert.Contains("NewProjectButton(Clone)/Label: New Project", look);
			run.Do("click Canvas/ScrollView/ButtonHolder/NewProjectButton(Clone)");
			Assert.Contains("ProjectButton(Clone)/TitleText: New Project", run.Look());
			Assert.True(File.Exists(run.Data("StreamingAssets/NewProjectSystem/00_NewProject/00_NewProject.json")));
			Assert.Equal("", run.Errors);
		}
	}
}
