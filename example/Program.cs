using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads the scene named on the command line (StartScene by default) and runs the commands read from
/// standard input: hold KEY SECONDS, press KEY, wait SECONDS, click NAME, show, where NAME, quit.
/// </summary>
public static class Program {

	public static void Main(string[] args){
		Scenes.Add();
		string scene = args.Length > 0 ? args[0] : "StartScene";
		if(!Host.Scenes.ContainsKey(scene)){
			Console.WriteLine("There is no scene " + scene);
			return;
		}
		Host.Load(scene);
		string line;
		while(!Host.Quitted && (line = Console.ReadLine()) != null && line.Trim() != "quit"){
			string[] words = line.Trim().Split(' ', 2);
			string rest = words.Length > 1 ? words[1] : string.Empty;
			switch(words[0]){
			case "hold":
			case "press":
				string[] keyTime = rest.Split(' ');
				KeyCode key = Enum.Parse<KeyCode>(keyTime[0]);
				Host.Hold(key);
				Host.Run(words[0] == "press" ? Time.deltaTime : float.Parse(keyTime[1]));
				Host.Release(key);
				break;
			case "wait":
				Host.Run(float.Parse(rest));
				break;
			case "click":
				if(!Host.Click(rest)){
					Console.WriteLine("Can't click " + rest);
				}
				break;
			case "show":
				foreach(Text text in UnityEngine.Object.FindObjectsOfType<Text>()){
					Console.WriteLine(text.gameObject.name + ": " + text.text);
				}
				break;
			case "where":
				GameObject found = Host.Get(rest);
				Console.WriteLine(found == null ? "There is no " + rest : rest + ": active " + found.activeInHierarchy + ", position " + found.transform.position + ", rotation " + found.transform.eulerAngles + ", scale " + found.transform.localScale);
				break;
			default:
				Console.WriteLine("Commands: hold KEY SECONDS, press KEY, wait SECONDS, click NAME, show, where NAME, quit");
				break;
			}
		}
	}
}
