// The start: builds the scene, loads it on the engine stand-in and plays the commands read from
// standard input (README.md lists them). The prefs are kept in prefs.json in the current folder.
using System;
using UnityEngine;

PlayerPrefs.file = "prefs.json";
Scene.Build();
Engine.Load();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
	Host.Run(line);
