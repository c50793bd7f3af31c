/*
 * Runs the example's scenes from typed commands. Boot registers the two scene builders and loads
 * one. Execute turns a line into a key, a touch, a frame count, a shot, a pause event or a method
 * call on a scene script. PrintScreen walks every root's tree and prints what is visible. A
 * non-empty command that does not throw ends with one more frame and a prefs save, so its effect
 * shows in the next print. Tap and Shoot search Engine.Roots through Engine.Tree and take the last
 * object whose name matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the example: loads a scene, turns the typed commands into taps, keys,
/// touches, shots and app events, runs the frames and prints the screen.
/// </summary>
public static class Host
{
    /// <summary>
    /// The builders are registered under the names LoadScene takes, then one frame runs and the
    /// prefs are written before the first screen is printed.
    /// </summary>
    public static void Boot(string scene)
    {
        Engine.RegisterScene("Menu", Scenes.Menu);
        Engine.RegisterScene("Gameplay", Scenes.Gameplay);
        Engine.Reset();
        SceneManager.LoadScene(scene);
        Engine.Frame();
        PlayerPrefs.Save();
    }

    /// <summary>Runs one command, then one frame, and saves the prefs.</summary>
    public static void Execute(string line)
    {
        // Runs of spaces give no empty words, and a blank line returns before any frame or save. A
        // missing word throws IndexOutOfRangeException, which Program reports as a missing word.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "key":
                Engine.QueueKeyUp(Enum.Parse<KeyCode>(words[1]));
                break;
            case "touch":
                Engine.QueueTouch(new Touch
                {
                    position = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)),
                    phase = Enum.Parse<TouchPhase>(words[3]),
                });
                break;
            case "frames":
                // Starts at 1 because the frame after the switch counts too: "frames 3" runs two
                // frames here and the third below.
                for (int i = 1; i < int.Parse(words[1]); i++)
                    Engine.Frame();
                break;
            case "shoot":
                Shoot(words[1]);
                break;
            case "pause":
            case "resume":
                Engine.ApplicationPause(words[0] == "pause");
                break;
            default:
                // Anything else reads as "target method [argument]". Words after the method are
                // joined with single spaces into one string, so "X m two words" passes "two
                // words".
                Tap(words[0], words[1], words.Length > 2 ? string.Join(" ", words.Skip(2)) : null);
                break;
        }
        Engine.Frame();
        PlayerPrefs.Save();
    }

    static IEnumerable<GameObject> Scene()
    {
        return Engine.Roots.SelectMany(Engine.Tree);
    }

    /// <summary>Calls the method on the scripts of the newest active object of that name, else on the newest script of that type.</summary>
    static void Tap(string target, string method, string arg)
    {
        // Takes the last object of that name in the root-by-root walk. When none matches, the
        // target is read as a script type name instead, and only the last such script is used.
        GameObject go = Scene().LastOrDefault(g => g.name == target);
        IEnumerable<MonoBehaviour> scripts = go != null ? go.GetComponents<MonoBehaviour>()
            : Scene().SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(s => s.GetType().Name == target).Reverse().Take(1);
        bool called = false;
        foreach (MonoBehaviour script in scripts)
        {
            // A method is taken only if its parameter count matches: none without an argument, one
            // with it.
            MethodInfo m = Engine.Method(script, method, x => x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null)
                continue;
            called = true;
            // The argument text is converted to the parameter's type in the invariant culture, so
            // "0.5" becomes the float 0.5. Text that cannot convert throws, and the command is
            // reported.
            Engine.Call(script, m, arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
        }
        // Printed only when no candidate script had a matching method; the frame still runs.
        if (!called)
            Console.Error.WriteLine("nothing to tap: " + target + " " + method);
    }

    /// <summary>A bullet from the camera hits the named object.</summary>
    static void Shoot(string target)
    {
        // The bullet takes the camera's position and rotation. The named object's AS_BulletHiter
        // is then hit directly at that object's own position, with no ray cast.
        Transform camera = UnityEngine.Object.FindObjectOfType<MouseLooking>().transform;
        AS_Bullet bullet = UnityEngine.Object.FindObjectOfType<AS_Bullet>();
        GameObject hit = Scene().LastOrDefault(g => g.name == target) ?? throw new ArgumentException("there is no " + target + " to shoot");
        bullet.pointShoot = camera.position;
        bullet.transform.localRotation = camera.localRotation;
        hit.GetComponent<AS_BulletHiter>().OnHit(new RaycastHit { point = hit.transform.position }, bullet);
    }

    /// <summary>Every visible Text, Image fill below 1, Button, Slider and camera rotation.</summary>
    public static void PrintScreen()
    {
        foreach (GameObject root in Engine.Roots)
            Print(root, root.name);
    }

    static void Print(GameObject go, string path)
    {
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        // Returning here also skips the whole subtree, so a panel hidden with alpha 0 hides its
        // children in the print too.
        if (!go.activeInHierarchy || (group != null && group.alpha == 0))
            return;
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        Button button = go.GetComponent<Button>();
        Slider slider = go.GetComponent<Slider>();
        MouseLooking look = go.GetComponent<MouseLooking>();
        if (text != null)
            Console.WriteLine("  " + path + ": " + text.text);
        // A button prints its sprite name, its state and any color other than white. Its own Image
        // is then not printed as a fill, and other images print only when not full, e.g. "fill
        // 0.25".
        if (button != null)
            Console.WriteLine("  " + path + ": [" + (button.image.sprite == null ? "" : button.image.sprite.name) + "] "
                + (button.interactable ? "interactable" : "not interactable")
                + (button.image.color.Equals(Color.white) ? "" : " " + button.image.color));
        else if (image != null && image.fillAmount != 1f)
            Console.WriteLine("  " + path + ": fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        if (slider != null)
            Console.WriteLine("  " + path + ": value " + slider.value.ToString(CultureInfo.InvariantCulture));
        if (look != null)
        {
            Vector3 e = go.transform.localRotation.eulerAngles;
            Console.WriteLine("  " + path + string.Format(CultureInfo.InvariantCulture, ": rotation ({0:0.00}, {1:0.00}, {2:0.00})", e.x, e.y, e.z));
        }
        // Paths join names with slashes, as in "GameController/MainMenu/title".
        for (int i = 0; i < go.transform.childCount; i++)
            Print(go.transform.GetChild(i).gameObject, path + "/" + go.transform.GetChild(i).gameObject.name);
    }
}
