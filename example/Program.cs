// The start: builds the build list, loads scene 0, then runs typed commands, one a line, until the
// input ends or the game quits. It turns the commands into input, clicks, drags and typing, and
// prints what a screen would show when asked.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game from text commands: each one changes simulated input, calls UI components
/// through their event interfaces or through reflection, or prints object state. Commands that name
/// an object go through WithObject, so a missing object or a thrown exception is printed and the
/// loop goes on.
/// </summary>
public static class Program
{
    /// <summary>
    /// One simulated frame in seconds; wait turns seconds into frames with it, so wait 0.5 runs 30
    /// frames.
    /// </summary>
    const float Frame = 1f / 60f;
    /// <summary>
    /// Build index last reported; starting at -1, below any build index, makes the first frame
    /// report the loaded scene.
    /// </summary>
    static int shownScene = -1;

    public static void Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        // One frame runs before any command is read, so scene 0 is active and its name is printed
        // first.
        RunFrames(1);
        string line;
        // quitRequested is tested before reading, so no line is consumed after the game asks to
        // quit.
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped.
            if (line.Length > 0 && !line.StartsWith("#"))
                Run(line);
        }
        Console.WriteLine(Engine.quitRequested ? "The game quit." : "End of input.");
    }

    /// <summary>Runs one command of the README's table.</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so a run of spaces separates words like one space; for lines
        // from Main, words[0] always exists. A command missing its arguments throws out of Run,
        // since only the actions given to WithObject run inside Try.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Everything after the command word, inner spaces kept, for commands whose last argument
        // may hold spaces.
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                // Rounded to whole frames: wait 0.01 gives 0.6 frames and runs 1; wait 0.005 gives
                // 0.3 and runs none.
                RunFrames((int)Math.Round(Number(words[1]) / Frame));
                break;
            case "axis":
                // The axis name is every word before the last and the value is the last: axis
                // Mouse X 0.5 sets Mouse X to 0.5.
                Input.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')), Number(words[words.Length - 1]));
                break;
            case "press":
                Input.Press(rest);
                break;
            case "hold":
                Input.Hold(rest);
                break;
            case "release":
                Input.Release(rest);
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
                break;
            case "click":
                // Words from the fourth on are joined with single spaces into one argument; with
                // none, Click looks for a method without parameters. The path here is one word,
                // unlike show, which takes the whole rest.
                Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                break;
            case "drag":
                Drag(words[1], words[2]);
                break;
            case "rightclick":
                WithObject(words[1], go =>
                {
                    // Only handlers on the object itself get the right click, and a CanvasGroup on
                    // it or above it that does not block raycasts cancels it with a message.
                    if (TakesPointer(go))
                        Send<IPointerClickHandler>(go, h => h.OnPointerClick(Pointer(PointerEventData.InputButton.Right)));
                });
                break;
            case "type":
                // The text is whatever follows the path, so type
                // OverlayUI/ScoreBoard/NewHighScore/NewNAME Bob Smith writes Bob Smith; an object
                // without an InputField throws and Try prints it.
                WithObject(words[1], go => go.GetComponent<InputField>().text = rest.Substring(words[1].Length).Trim());
                break;
            case "show":
                WithObject(rest, Show);
                break;
            case "scene":
                Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + " (" + SceneManager.GetActiveScene().buildIndex + ")");
                break;
            case "displays":
                // Replaces the display list with that many new displays; displays 0 leaves it
                // empty and a fraction is truncated.
                Display.displays = Enumerable.Range(0, (int)Number(words[1])).Select(i => new Display()).ToArray();
                break;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Invariant culture, so a dot is the decimal separator whatever the locale; malformed text
    /// throws.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static void RunFrames(int count)
    {
        // Stops early once the game asks to quit, so a long wait ends with it.
        for (int i = 0; i < count && !Engine.quitRequested; i++)
        {
            Engine.RunFrame(Frame);
            // Printed only when the build index changes, so reloading the same scene prints
            // nothing.
            if (SceneManager.GetActiveScene().buildIndex != shownScene)
            {
                shownScene = SceneManager.GetActiveScene().buildIndex;
                Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + " (" + shownScene + ")");
            }
        }
    }

    /// <summary>An object by its path from a root, "A/B/C", inactive ones too.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        // Roots of that name are tried in order and the first under which the rest of the path
        // resolves wins, so roots sharing a name do not hide each other.
        foreach (GameObject root in Engine.GetRootObjects().Where(g => g.name == parts[0]))
        {
            // A one-part path names the root itself.
            Transform found = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
            if (found != null)
                return found.gameObject;
        }
        return null;
    }

    static void WithObject(string path, Action<GameObject> action)
    {
        GameObject go = Find(path);
        if (go == null)
            Console.WriteLine("No object at " + path);
        else
            Try(() => action(go));
    }

    static void Try(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            // Calls made through reflection wrap the thrown exception in
            // TargetInvocationException, so its inner exception is printed instead.
            Console.WriteLine("Exception: " + (e is TargetInvocationException ? e.InnerException : e));
        }
    }

    /// <summary>What a UI control does: calls the method (with its argument) or sets the value on that component.</summary>
    static void Click(string path, string member, string argument)
    {
        WithObject(path, go =>
        {
            // member has the form Type.Member; without a dot names[1] is out of range and Try
            // prints the throw.
            string[] names = member.Split('.');
            // Matched on the short type name; the first such component on the object is used.
            Component component = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == names[0]);
            if (component == null)
            {
                Console.WriteLine("No " + names[0] + " on " + path);
                return;
            }
            Type type = component.GetType();
            // A method is picked by name and by parameter count, zero without an argument and one
            // with it, the first match in reflection order among overloads. A method wins over a
            // public field of that name, which wins over a public property.
            MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == names[1] && m.GetParameters().Length == (argument == null ? 0 : 1));
            FieldInfo field = type.GetField(names[1]);
            PropertyInfo property = type.GetProperty(names[1]);
            // The argument text is converted to the parameter's type, so for an int parameter the
            // text 3 is passed as the number 3.
            if (method != null)
                method.Invoke(component, argument == null ? null : new[] { Convert(argument, method.GetParameters()[0].ParameterType) });
            else if (field != null)
                field.SetValue(component, Convert(argument, field.FieldType));
            else if (property != null)
                property.SetValue(component, Convert(argument, property.PropertyType));
            else
                Console.WriteLine("No " + member + " on " + path);
        });
    }

    static object Convert(string text, Type type)
    {
        // Enum values are parsed as Enum.Parse reads them, by name or by number.
        if (type.IsEnum)
            return Enum.Parse(type, text);
        // Other types go through IConvertible with invariant culture: true becomes a bool, 0.5 a
        // float; a type that cannot be converted throws and Try prints it.
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static PointerEventData Pointer(PointerEventData.InputButton button)
    {
        // A new event on each call, carrying the mouse position at that moment, so the events of
        // one drag can carry different positions.
        return new PointerEventData(EventSystem.current) { button = button, position = Input.mousePosition };
    }

    static void Send<T>(GameObject go, Action<T> action)
    {
        // Only components on this object receive the call, not its parents; Drag sends drops up
        // the hierarchy instead.
        foreach (T handler in go.GetComponents<T>())
            action(handler);
    }

    /// <summary>
    /// As the event system's raycast: no pointer event reaches an object under a CanvasGroup that
    /// does not block raycasts. Says so when it does not.
    /// </summary>
    static bool TakesPointer(GameObject go)
    {
        // Walks from the object up to the root, so a non-blocking group on the object or on any
        // ancestor stops the event.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (t.GetComponents<CanvasGroup>().Any(g => !g.blocksRaycasts))
            {
                Console.WriteLine("No pointer reaches " + go.name + ": the CanvasGroup on " + t.name + " does not block raycasts");
                return false;
            }
        }
        return true;
    }

    /// <summary>Begin drag, drag to the target, drop on it where it takes drops, end drag.</summary>
    static void Drag(string path, string toPath)
    {
        // The target is looked up first, so a missing target is reported before the dragged object
        // is looked up.
        GameObject target = Find(toPath);
        if (target == null)
        {
            Console.WriteLine("No object at " + toPath);
            return;
        }
        WithObject(path, go =>
        {
            // Both ends must take pointer events, or nothing is sent.
            if (!TakesPointer(go) || !TakesPointer(target))
                return;
            Send<IBeginDragHandler>(go, h => h.OnBeginDrag(Pointer(PointerEventData.InputButton.Left)));
            // The mouse moves to the target's world position between begin and drag, so
            // OnBeginDrag carries the old position and every later event the new one.
            Input.mousePosition = target.transform.position;
            Send<IDragHandler>(go, h => h.OnDrag(Pointer(PointerEventData.InputButton.Left)));
            // The drop goes to the first object from the target upward that has an IDropHandler,
            // as ExecuteHierarchy searches.
            ExecuteEvents.ExecuteHierarchy<IDropHandler>(target, Pointer(PointerEventData.InputButton.Left), (h, data) => h.OnDrop((PointerEventData)data));
            Send<IEndDragHandler>(go, h => h.OnEndDrag(Pointer(PointerEventData.InputButton.Left)));
        });
    }

    /// <summary>Whether the object is active, its position and rotation, and each component's public state.</summary>
    static void Show(GameObject go)
    {
        Console.WriteLine(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", tag " + go.tag + ", position " + go.transform.position + ", rotation " + go.transform.eulerAngles + ", children " + go.transform.childCount);
        // The first component, the Transform, is skipped since its state is printed above.
        foreach (Component component in go.GetComponents<Component>().Skip(1))
        {
            Type type = component.GetType();
            // Fields declared on Object and properties of Component, Behaviour and Object, such as
            // gameObject and enabled, are left out, as are indexers and write-only properties; a
            // getter that throws ends the whole show and Try prints the exception.
            var values = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType != typeof(Object)).Select(f => f.Name + "=" + Format(f.GetValue(component)))
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(Behaviour) && p.DeclaringType != typeof(Object) && p.GetIndexParameters().Length == 0 && p.CanRead)
                .Select(p => p.Name + "=" + Format(p.GetValue(component))));
            Console.WriteLine("  " + type.Name + ": " + string.Join(", ", values));
        }
    }

    static string Format(object value)
    {
        // A destroyed Unity object is not a null reference but compares false, so it also prints
        // as null.
        if (value == null || value is Object o && !o)
            return "null";
        // Checked before the Object case, which would print only the profile's name.
        if (value is PostProcessingProfile profile)
            return "(focusDistance " + Format(profile.depthOfField.settings.focusDistance) + ")";
        if (value is Object obj)
            return obj.name;
        // Before IEnumerable, since a string enumerates its characters; newlines are escaped to
        // keep each component on one line.
        if (value is string text)
            return "\"" + text.Replace("\n", "\\n") + "\"";
        // Also before IEnumerable, so a dictionary prints as key: value pairs.
        if (value is IDictionary dictionary)
            return "{" + string.Join(", ", dictionary.Keys.Cast<object>().Select(k => k + ": " + Format(dictionary[k]))) + "}";
        // At most twelve items are printed, so a 108-item list shows its first twelve.
        if (value is IEnumerable items)
            return "[" + string.Join(", ", items.Cast<object>().Take(12).Select(Format)) + "]";
        // Classes from the game's own assembly, and AnimationEvent, print as their public field
        // values in parentheses, each formatted again by this method.
        if (value.GetType().IsClass && value.GetType().Assembly == typeof(GameManager).Assembly || value is AnimationEvent)
            return "(" + string.Join(" ", value.GetType().GetFields().Select(f => Format(f.GetValue(value)))) + ")";
        // Up to three decimals without trailing zeros: 0.016666 prints 0.017 and 2 prints 2.
        if (value is float f)
            return f.ToString("0.###", CultureInfo.InvariantCulture);
        return System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
