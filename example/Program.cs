// The start: builds level 0 with the Unity stand-in and runs its frames for the seconds given (60 by
// default). Live play reads one line of controller input a frame: p1x p1y p1trig p2x p2y p2trig.
using System;
using System.Linq;
using UnityEngine;

float seconds = 60;
foreach (string arg in args) {
	if (arg == "replay") Logic.replay = true;
	else if (arg == "record") Level.record = true;
	else seconds = float.Parse(arg);
}
Engine.Start(Level.Build);
string[] axes = { "Player1X", "Player1Y", "", "Player2X", "Player2Y" };
for (int frame = 1; Time.time < seconds; frame++) {
	string line = Logic.replay ? null : Console.ReadLine();
	string[] pad = (line + " 0 0 0 0 0 0").Split(' ', StringSplitOptions.RemoveEmptyEntries);
	for (int i = 0; i < 6; i++) {
		if (i % 3 < 2) Input.SetAxis(axes[i], float.Parse(pad[i]));
		else if (pad[i] == "1") Input.PressButton(i == 2 ? "Player1Trig" : "Player2Trig");
	}
	Engine.Step();
	if (frame % 20 == 0) {
		Logic l = GameObject.FindWithTag("Logic").GetComponent<Logic>();
		int points = new[] { "Player1", "Player2" }.Sum(p => GameObject.FindWithTag(p).GetComponent<Control>().lines.Sum(t => t.positions.Length));
		Console.WriteLine($"[{Time.time:0}s] score {Logic.score}  p1 {GameObject.FindWithTag("Player1").transform.position}  p2 {GameObject.FindWithTag("Player2").transform.position}  nazis {l.nazis.Count}  trail points {points}");
	}
}
Engine.Quit();
