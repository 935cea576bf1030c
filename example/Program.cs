// The host: loads level 0 and runs 60 frames a second. Each line of standard input is one input:
// "w" presses Wipers for a frame, a number from -1 to 1 sets the Sixaxis2 steering axis. Every text
// on screen is printed on a line of its own whenever it changes. The end of the input ends the program.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

var lines = new BlockingCollection<string> ();
new Thread (() => {
    string line;
    while ((line = Console.ReadLine ()) != null) {
        lines.Add (line.Trim ());
    }
    lines.CompleteAdding ();
}) { IsBackground = true }.Start ();

Levels.Register ();
var shown = new Dictionary<GUIText, string> ();
var clock = Stopwatch.StartNew ();
for (var frame = 1L; !lines.IsCompleted; frame++) {
    while (lines.TryTake (out var line)) {
        if (line == "w") {
            Input.buttonsDown.Add ("Wipers");
        } else if (float.TryParse (line, NumberStyles.Float, CultureInfo.InvariantCulture, out var axis)) {
            Input.axes["Sixaxis2"] = Math.Clamp (axis, -1f, 1f);
        }
    }
    Application.RunFrame ();
    foreach (var text in UnityEngine.Object.FindObjectsOfType<GUIText> ()) {
        if (text.text != null && (!shown.TryGetValue (text, out var before) || before != text.text)) {
            shown[text] = text.text;
            Console.WriteLine (text.text);
        }
    }
    Thread.Sleep (Math.Max (0, (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds)));
}
