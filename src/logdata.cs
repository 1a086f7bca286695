using UnityEngine;

public class logdata {

	public string output1 = string.Empty;
	
	public string stack1 = string.Empty;
	
	
	public static logdata Init1(string o,string s)
	
	{
		return 	new logdata() { output1 = o,stack1 = s };
		
	}
	
	
	/// <summary>
	/// GUILayout calls are only valid inside OnGUI, so call this from there.
	/// </summary>
	public void Show1()
	
	{
		
	
		
		GUILayout.Label(output1);
		
		GUILayout.Label(stack1);
		
	}

}
