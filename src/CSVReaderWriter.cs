using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

public class CSVReaderWriter : MonoBehaviour {

	public string fileName;
	public List<List<string>> grid;
	public static CSVReaderWriter instance;

	// Use this for initialization
	public void Start () {
		instance = this;
		PullCSV();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PullCSV(){
		grid = SplitCsvGrid(File.ReadAllText(Application.streamingAssetsPath + "/" + fileName + ".csv"));
	}

	static public List<List<string>> SplitCsvGrid(string csvText){
		// Lines end in "\n" or "\r\n"; the last line end starts no row of its own.
		string[] lines = csvText.Replace("\r", "").TrimEnd("\n"[0]).Split("\n"[0]);
		
		// finds the max width of row
		int width = 0;
		// The width is computed but not used in the output grid.
		for (int i = 0; i < lines.Length; i++)
		{
			string[] row = SplitCsvLine(lines[i]);
			width = Mathf.Max(width, row.Length);
		}
		
		// creates new 2D string grid to output to
		List<List<string>> outputGrid = new List<List<string>>();
		
		for (int i = 0; i < lines.Length; i++){
			string[] row = SplitCsvLine( lines[i] );
			outputGrid.Add(new List<string>(row));
		}
		return outputGrid;
	}

	static public string[] SplitCsvLine(string line){
		// A plain comma split; quoted fields that contain commas are split apart.
		return line.Split(',');
	}

	public void SaveCSV(){
	//write back to csv
			string filePath = Application.streamingAssetsPath+"/"+fileName+".csv";
			string delimiter = ",";  
			
			int length = grid.Count;
			
			System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
			
			for (int index = 0; index < length; index++){
				sb1.AppendLine(string.Join(delimiter, grid[index].ToArray()));
			}
			
			// Overwrites the file in StreamingAssets, replacing its earlier contents.
			File.WriteAllText(filePath, sb1.ToString());   
		}
	public int NameIndex(string name){
		int pos = 0;
		foreach (List<string> row in grid){
			if(row.Count>0){
				if(row[0]==name)
				{
					return pos;
				}
			}
			pos ++;
		}
		return -1;
	}
	public void AddNewObject(string name,List<string> tags){
		// The name is inserted into the caller's list, so that list is changed and kept in the
		// grid.
		tags.Insert(0,name);
		grid.Add(tags);
	}
	
	public List<string> GetObjectsTags(string objectName){
		int index = NameIndex(objectName);
		// Row 0 is never matched here, so it serves as a header row; a missing name returns null.
		if(index>0)
		{
			List<string> tags = new List<string>(grid[index]);
			tags.RemoveAt(0);
			return(tags);
		}
		else
		{
			return null;
		}
	}


}
