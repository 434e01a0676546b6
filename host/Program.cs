// The start: loads Title, runs its first frame, then runs the game on typed commands until their end or Quit.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadSceneAsync("Title");
Engine.Run(1);

string line;
// Ends at end of input, where ReadLine gives null, or once Application.Quit has set
// Engine.Quitting.
while (!Engine.Quitting && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click":
                Engine.Click(words[1]);
                break;
            case "keys":
                // Each name after keys must match a KeyCode member exactly, as in keys D Mouse0;
                // an unknown name throws ArgumentException.
                Engine.Hold(words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
                break;
            case "wait":
                Engine.Run(int.Parse(words[1]));
                break;
            case "show":
                Console.WriteLine(Engine.Screen());
                break;
            default:
                throw new FormatException();
        }
    }
    catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
    {
        // Unknown commands, a missing words[1] and bad numbers or key names all end here, and the
        // loop then reads the next line.
        Console.WriteLine("commands: click NAME | keys K1 K2 ... | wait N | show");
    }
}
