/*
 * Builds the game's screens in code and drives them as a console does. The constructor makes one
 * canvas per screen name and adds the script named sct_<screen>. A second pass fills each script's
 * public fields by name and type and nests widgets into their panels, then frames run so the
 * menu's Start is called. Run turns one text line into a method call or a field assignment on a
 * screen's script and runs frames again, and Screen walks the active canvases to print what is
 * visible. All of these share the canvases dictionary, and PlayerLoop's static state is reset at
 * each construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace GardHost
{
    // Unity's part of the game: the scene that the editor would hold, built in code, one canvas a screen,
    // each script's public fields wired by their names and types as the scene wires them.
    public class Scene
    {
        /// <summary>
        /// Each name also gives its script type sct_&lt;name&gt; and its canvas cvs_&lt;name&gt;;
        /// the list is shown when a line names no known screen.
        /// </summary>
        public static readonly string[] screens = { "menu", "players", "board", "pause", "scores", "options", "rules", "help", "about" };

        /// <summary>
        /// A script field named cvs_&lt;screen&gt; is wired to the entry kept here under that
        /// screen's name.
        /// </summary>
        public readonly Dictionary<string, GameObject> canvases = new Dictionary<string, GameObject>();

        public Scene()
        {
            // Comes first so that behaviours, scaled time, time scale, the quit flag and the prefs
            // path left by an earlier Scene in the same process, as after a test's Restart, don't
            // carry into this one.
            PlayerLoop.Reset();
            Application.version = typeof(sct_menu).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
            foreach (string screen in screens)
            {
                GameObject canvas = new GameObject("cvs_" + screen);
                // The script type is looked up by name in the assembly that holds sct_menu:
                // "options" gives sct_options.
                canvas.AddComponent(typeof(sct_menu).Assembly.GetType("sct_" + screen));
                if (screen == "menu" || screen == "board") canvas.AddComponent<AudioSource>();
                // PlayerLoop calls Start only on behaviours whose object is active in the
                // hierarchy, so every screen but the menu has its Start put off until a script
                // shows its canvas.
                canvas.SetActive(screen == "menu");
                canvases[screen] = canvas;
            }
            // A second pass, because wiring a cvs_ field reads canvases[...] and needs every
            // screen to exist already.
            foreach (GameObject canvas in canvases.Values)
            {
                Wire(canvas.GetComponent<MonoBehaviour>(), canvas);
                // Nesting runs after wiring since it moves the widgets that Wire created on this
                // canvas.
                NestInPanels(canvas);
            }
            try
            {
                PlayerLoop.RunFrames();
            }
            catch (Exception e)
            {
                // as Unity's console: a Start that fails is told and the game goes on
                Console.Error.WriteLine(Told(e));
            }
        }

        /// <summary>
        /// An unknown screen name throws KeyNotFoundException from the dictionary.
        /// </summary>
        public T Script<T>(string screen) => canvases[screen].GetComponent<T>();

        /// <summary>
        /// Fills only the public fields declared on the script's own type, not inherited ones, by
        /// type and then by name; fields of other types keep their initial values. Widget calls
        /// back here for the script it puts on a button, with that widget as holder, so wiring goes
        /// one level down per scripted widget.
        /// </summary>
        void Wire(MonoBehaviour script, GameObject holder)
        {
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                string name = field.Name;
                if (name == "img_this")
                    continue; // a button's own picture, left empty in the scene: sct_btn_game checks it for null
                else if (field.FieldType == typeof(GameObject))
                    field.SetValue(script, name.StartsWith("cvs_") ? canvases[name.Substring(4)] : Widget(name, holder));
                else if (field.FieldType == typeof(GameObject[]))
                {
                    // Array fields keep the array their initializer made, and its length sets how
                    // many widgets are built: a field pnl_player of length 4 gets pnl_player[0] to
                    // pnl_player[3].
                    GameObject[] widgets = (GameObject[])field.GetValue(script);
                    for (int i = 0; i < widgets.Length; i++) widgets[i] = Widget(name + "[" + i + "]", holder);
                }
                else if (field.FieldType == typeof(Text))
                    field.SetValue(script, Widget(name, holder).GetComponent<Text>());
                else if (field.FieldType == typeof(Button))
                    field.SetValue(script, holder.GetComponent<Button>());
                else if (field.FieldType == typeof(Sprite[]))
                {
                    Sprite[] sprites = (Sprite[])field.GetValue(script);
                    // Describe prints a die's face as its sprite's name, so a die showing
                    // sprites[3] prints "= 3".
                    for (int i = 0; i < sprites.Length; i++) sprites[i] = new Sprite { name = i.ToString() };
                }
                else if (field.FieldType == typeof(AudioClip))
                    field.SetValue(script, new AudioClip { name = name });
                else if (name.StartsWith("ast_") && field.FieldType == typeof(string))
                    field.SetValue(script, name.Substring(4));
                else if (name.StartsWith("ast_") && field.FieldType == typeof(string[]))
                {
                    string[] states = (string[])field.GetValue(script);
                    // A field ast_x of length 2 ends up holding "x_0" and "x_1".
                    for (int i = 0; i < states.Length; i++) states[i] = name.Substring(4) + "_" + i;
                }
            }
        }

        // A widget and its components, told by its name's prefix.
        GameObject Widget(string name, GameObject holder)
        {
            GameObject widget = new GameObject(name, holder);
            // Buttons, dice and score-grid cells get an Image as the Button's targetGraphic, which
            // Describe checks to decide whether the button shows, a child Text named label, and a
            // script picked by prefix: sct_btn_game for btn_, sct_dice for arr_, sct_btn_score
            // otherwise. That script is wired with this widget as holder, so its Button field gets
            // this widget's Button.
            if (name.StartsWith("btn_") || name.StartsWith("arr_dices") || name.StartsWith("pnl_grid"))
            {
                widget.AddComponent<Button>().targetGraphic = widget.AddComponent<Image>();
                widget.AddComponent<Animator>();
                new GameObject("label", widget).AddComponent<Text>();
                Type script = name.StartsWith("btn_") ? typeof(sct_btn_game) : name.StartsWith("arr_") ? typeof(sct_dice) : typeof(sct_btn_score);
                Wire((MonoBehaviour)widget.AddComponent(script), widget);
            }
            else if (name.StartsWith("img_"))
                widget.AddComponent<Image>();
            else if (name.StartsWith("ipf_"))
                widget.AddComponent<InputField>();
            else if (!name.StartsWith("scv_"))
                widget.AddComponent<Text>();
            return widget;
        }

        // Puts x_name[i] inside pnl_name[i] (or pnl_name), and on the score grid each player's widgets [i] and
        // cells pnl_grid_N[k] inside the player's column pnl_player[i] / pnl_player[N-1], so that hiding a panel hides what it holds.
        static void NestInPanels(GameObject canvas)
        {
            // Iterates a copy because matched widgets are removed from canvas.children as it goes;
            // only the canvas's top-level children are moved.
            foreach (GameObject widget in canvas.children.ToList())
            {
                string name = widget.name;
                // The prefix up to the first underscore becomes pnl: "txt_player_score[1]" gives
                // "pnl_player_score[1]"; a name with no underscore gives "pnl" plus the whole
                // name.
                string panel_name = "pnl" + name.Substring(Math.Max(name.IndexOf('_'), 0));
                // name[9] is the character after "pnl_grid_": "pnl_grid_2[3]" gives '2' - '1' = 1,
                // so the cell goes into pnl_player[1]; a name with 'e' there keeps the default
                // panel.
                if (name.StartsWith("pnl_grid_") && name[9] != 'e')
                    panel_name = "pnl_player[" + (name[9] - '1') + "]";
                else if (name.EndsWith("]") && canvas.children.Any(p => p.name == "pnl_player[0]"))
                    panel_name = "pnl_player" + name.Substring(name.IndexOf('['));
                // A panel matches by its full name or by its name before '[', so x_name[i] falls
                // back to pnl_name when there is no pnl_name[i]; if both exist, the one found
                // first among the children wins. Excluding the widget itself keeps pnl_player[0],
                // whose computed panel is its own name, out of itself.
                GameObject panel = canvas.children.FirstOrDefault(p => p != widget && (p.name == panel_name || p.name == panel_name.Split('[')[0]));
                if (panel == null) continue;
                canvas.children.Remove(widget);
                widget.parent = panel;
                panel.children.Add(widget);
            }
        }

        // One click, `<screen> <Method> [args]`, or one typing, `<screen> <field>[i] = <text>`; then the frames run.
        // Gives what went wrong, or null.
        public string Run(string line)
        {
            // Only the first " = ", spaces included, splits the line, so typed text may itself
            // contain " = ": "board debug_dices = 1 5 3 3 6" gives "board debug_dices" and "1 5 3
            // 3 6".
            string[] sides = line.Split(" = ", 2);
            string[] words = sides[0].Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2 || !canvases.ContainsKey(words[0]))
                return "no such screen: " + line + " (screens: " + string.Join(", ", screens) + ")";
            MonoBehaviour script = canvases[words[0]].GetComponent<MonoBehaviour>();
            try
            {
                // Without " = " the line is a click, and the words after the method name are its
                // arguments.
                string error = sides.Length == 2 ? Type(script, words[1], sides[1]) : Click(script, words[1], words.Skip(2).ToArray());
                if (error != null) return error;
                // Frames run only after an accepted line, so coroutines started by it play out,
                // except those waiting on scaled time while Time.timeScale is 0.
                PlayerLoop.RunFrames();
            }
            catch (Exception e)
            {
                // as Unity's console: the error is told and the game goes on
                return Told(e);
            }
            return null;
        }

        // An error as Unity's console tells it: the script's own exception, not the invocation around it.
        static string Told(Exception e) => "error: " + ((e as TargetInvocationException)?.InnerException ?? e);

        /// <summary>
        /// Takes the first public method declared on the script's own type with that name and as
        /// many parameters as arguments given, converting each argument string to its parameter's
        /// type.
        /// </summary>
        static string Click(MonoBehaviour script, string method_name, string[] args)
        {
            MethodInfo method = script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == method_name && m.GetParameters().Length == args.Length);
            if (method == null) return "no such button: " + script.GetType().Name + "." + method_name + " with " + args.Length + " argument(s)";
            method.Invoke(script, method.GetParameters().Select((p, i) => Value(p.ParameterType, args[i])).ToArray());
            return null;
        }

        static string Type(MonoBehaviour script, string target, string text)
        {
            // "ipf_x[2]" trims to "ipf_x[2" and splits into "ipf_x" and "2"; a plain name gives
            // one part.
            string[] parts = target.TrimEnd(']').Split('[');
            // Unlike Click, this lookup also finds public fields inherited from a base type.
            FieldInfo field = script.GetType().GetField(parts[0], BindingFlags.Public | BindingFlags.Instance);
            if (field == null) return "no such field: " + script.GetType().Name + "." + parts[0];
            object value = field.GetValue(script);
            if (parts.Length == 2) value = ((Array)value).GetValue(int.Parse(parts[1]));
            // An input field widget takes the typed text as its input's text; the field itself is
            // not replaced.
            if (value is GameObject widget && widget.GetComponent<InputField>() != null)
                widget.GetComponent<InputField>().text = text;
            else if (field.FieldType.IsArray && parts.Length == 1)
            {
                // A whole array typed without an index is rebuilt from space-separated items: "1 5
                // 3 3 6" gives five elements of the field's element type, and an empty text gives
                // an empty array.
                string[] items = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Array array = Array.CreateInstance(field.FieldType.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Value(field.FieldType.GetElementType(), items[i]), i);
                field.SetValue(script, array);
            }
            else if (parts.Length == 2)
                ((Array)field.GetValue(script)).SetValue(Value(field.FieldType.GetElementType(), text), int.Parse(parts[1]));
            else
                field.SetValue(script, Value(field.FieldType, text));
            return null;
        }

        /// <summary>
        /// The invariant culture means a decimal is written with a dot on any machine; text that
        /// doesn't parse as the type throws FormatException, which Run reports.
        /// </summary>
        static object Value(Type type, string text) => Convert.ChangeType(text.Trim(), type, CultureInfo.InvariantCulture);

        // What is on screen: each active canvas with its visible texts, the buttons shown
        // ("(off)" when they can't be clicked), the dice faces ("*" when a die can be clicked) and the pictures shown.
        public string Screen()
        {
            StringBuilder screen = new StringBuilder();
            // Each active canvas is printed under a header line such as "== cvs_board".
            foreach (GameObject canvas in canvases.Values.Where(c => c.activeSelf))
            {
                screen.AppendLine("== " + canvas.name);
                foreach (GameObject child in canvas.children) Print(child, 1, screen);
            }
            return screen.ToString();
        }

        static void Print(GameObject widget, int depth, StringBuilder screen)
        {
            // An inactive widget hides everything it holds.
            if (!widget.activeSelf) return;
            string line = Describe(widget);
            // Children of a widget that prints no line keep its depth rather than being indented
            // under nothing.
            if (line != null) screen.Append(' ', depth * 2).AppendLine(line);
            foreach (GameObject child in widget.children) Print(child, line != null ? depth + 1 : depth, screen);
        }

        /// <summary>
        /// A die also has a Button and an Image, and a button has an Image, so dice are tested
        /// before buttons and buttons before texts and images. Lines look like "arr_dices_keep[0] =
        /// 3 *", "[btn_stop] (off)", "txt_score: 100" or "&lt;img_cancel_board red&gt;".
        /// </summary>
        static string Describe(GameObject widget)
        {
            sct_dice dice = widget.GetComponent<sct_dice>();
            Button button = widget.GetComponent<Button>();
            Text text = widget.GetComponent<Text>();
            Image image = widget.GetComponent<Image>();
            InputField input = widget.GetComponent<InputField>();
            if (dice != null)
                return dice.dice_active ? widget.name + " = " + image.sprite?.name + (button.interactable ? " *" : "") : null;
            if (button != null)
                return button.targetGraphic.enabled ? "[" + widget.name + "]" + (button.interactable ? "" : " (off)") : null;
            if (input != null)
                return widget.name + " = \"" + input.text + "\"";
            if (text != null)
                return text.enabled && text.text != "" ? widget.name + ": " + text.text : null;
            if (image != null)
                return image.enabled ? "<" + widget.name + (image.color.Equals(Color.red) ? " red" : "") + ">" : null;
            return widget.name.StartsWith("scv_") ? "<" + widget.name + ">" : null;
        }
    }
}
