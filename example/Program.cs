// Plays the game from typed commands, one a line: wait SECONDS, press KEY, release KEY,
// mouse DX DY, hover NAME, leave NAME, click NAME, show. Start: dotnet run --project example -- [LEVEL]
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Starts the level given as the first argument, or level 0, then reads commands from standard
// input until it ends and echoes each with a leading "> ". wait runs whole frames, and press,
// release and mouse set input for the coming frames. hover, leave and click send mouse messages to
// an active object found by name, and show prints every active text and the camera's position. A
// bad key, number or object name, or a missing word, prints "cannot do" and the loop goes on.
Scenes.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words.FirstOrDefault())
        {
            case "wait":
                // Rounds the seconds to whole fixed frames of 0.02 s: wait 1 gives 50 frames, and
                // wait 0.005 gives 0.25, which rounds to none.
                for (int frames = (int)Math.Round(Number(words[1]) / Time.deltaTime); frames > 0; frames--)
                    Host.Frame();
                break;
            case "press":
                Host.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "release":
                Host.Release(Enum.Parse<KeyCode>(words[1]));
                break;
            case "mouse":
                Host.Mouse(Number(words[1]), Number(words[2]));
                break;
            case "hover":
                Find(words[1]).SendMessage("OnMouseEnter");
                break;
            case "leave":
                Find(words[1]).SendMessage("OnMouseExit");
                break;
            case "click":
                Find(words[1]).SendMessage("OnMouseUp");
                break;
            case "show":
                foreach (var obj in Host.objects.Where(o => o.active && o.GetComponent(typeof(TextMesh))))
                    Console.WriteLine(obj.name + ": " + ((TextMesh)obj.GetComponent(typeof(TextMesh))).text);
                var camera = UnityEngine.Object.FindObjectOfType(typeof(Camera));
                if (camera)
                    Console.WriteLine("camera at " + ((Camera)camera).transform.position);
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }
    catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("cannot do: " + line);
    }
}

// GameObject.Find skips inactive objects. A name it cannot find becomes an ArgumentException, so
// the loop reports it instead of failing on null.
static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);

// Invariant culture, so "0.5" parses the same under any system locale.
static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
