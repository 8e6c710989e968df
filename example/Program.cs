// The start: plays the Unity player's part for the scripts in src/, on the stand-ins in stubs/.
// Each line read is a frame, a touch, or a call; see README.md.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

class Program
{
    static void Main()
    {
        // Instance is fetched before the first line is read, so whatever its first use prints
        // comes before any command's output.
        Adunion4Unity ad = Adunion4Unity.Instance;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Repeated spaces are dropped; an empty line gives no words, falls through with an
            // empty name and is reported as no such call.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 2 && words[0] == "frame")
            {
                // "frame 0.5" moves the clock on half a second; float.Parse uses the current
                // culture and an unparsable number ends the loop with an exception.
                Engine.PlayFrame(float.Parse(words[1]));
                continue;
            }
            if (words.Length == 3 && words[0] == "touch")
            {
                // A touch is a zero-second frame holding one Began touch at x, y.
                Engine.PlayFrame(0, new Touch { phase = TouchPhase.Began, position = new Vector2(float.Parse(words[1]), float.Parse(words[2])) });
                continue;
            }
            object target = ad;
            string name = words.Length == 0 ? "" : words[0];
            if (name.StartsWith("AdVedioCallBack."))
                target = AdVedioCallBack.Instance;
            else if (name.StartsWith("AdPayCallback."))
                target = AdPayCallback.Instance;
            // A name without a dot is kept whole (IndexOf gives -1, so Substring(0)); an unknown
            // prefix such as "X.ShowBanner" is stripped and the call goes to the ad object.
            name = name.Substring(name.IndexOf('.') + 1);
            // Only public instance methods declared on the target's own type match, by name and
            // argument count; handleResult never matches, and among overloads of equal count the
            // first found wins.
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name && name != "handleResult" && m.GetParameters().Length == words.Length - 1);
            if (method == null)
            {
                Console.WriteLine("no such call: " + line);
                continue;
            }
            object[] args = method.GetParameters().Select((p, i) => Parse(p.ParameterType, words[i + 1])).ToArray();
            object result = method.Invoke(target, args);
            if (method.ReturnType != typeof(void))
                Console.WriteLine(result);
            // A zero-second frame delivers what the call queued with UnitySendMessage, such as a
            // video result, before the next line.
            Engine.PlayFrame(0);
        }
    }

    /// <summary>
    /// An Action argument becomes a callback printing the word; for Action&lt;string&gt;, "bought"
    /// receiving "pack9" prints "bought pack9"; other types go through Convert.ChangeType, which
    /// throws on bad text.
    /// </summary>
    static object Parse(Type type, string word)
    {
        if (type == typeof(Action))
            return (Action)(() => Console.WriteLine(word));
        if (type == typeof(Action<string>))
            return (Action<string>)(s => Console.WriteLine(word + " " + s));
        return Convert.ChangeType(word, type);
    }
}
