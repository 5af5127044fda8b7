using System;
using SimpleJSON;
/// <summary>
/// Handle receives an already parsed SimpleJSON object, not raw text.
/// </summary>
public interface IAdapter
{//This protocol can be used to handle specific types of responses. 
	void Init();
	void Fini();
	void Handle(JSONClass node);
    String Error();
}
