/*
 * Turns one typed line into a scene action. Execute splits the line on whitespace and dispatches
 * on its first word: click calls a public method on an active component by reflection, press and
 * release change the pointer and then advance one frame, wait advances the clock, and show prints
 * the camera, UI leaves, balloon, shield and whatever patterns and obstacles are on screen.
 * Nothing is kept between calls, each command reads the live scene, and exceptions go back to the
 * caller.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Gartaro.RiseUp2;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host's part: typed commands become what a button, a slider, the mouse and the clock
    /// do in the scene, and "show" prints what the player sees.
    /// </summary>
    public static class Host
    {
        public static void Execute(string line, TextWriter output)
        {
            // A null separator array splits on any whitespace and RemoveEmptyEntries drops the
            // gaps, so "  wait   0.5 " gives ["wait", "0.5"].
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            switch (words[0])
            {
                case "click":
                    Click(words, output);
                    break;
                case "press":
                    // x and y are screen coordinates; one Engine.FrameTime step follows, so the
                    // pressed state is in place for a frame.
                    Input.Press(Number(words[1]), Number(words[2]));
                    Engine.Run(Engine.FrameTime);
                    break;
                case "release":
                    Input.Release();
                    Engine.Run(Engine.FrameTime);
                    break;
                case "wait":
                    Engine.Run(Number(words[1]));
                    break;
                case "show":
                    Show(output);
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }

        static float Number(string word)
        {
            // Invariant culture makes "0.5" parse the same whatever the machine's locale.
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        /// <summary>click Type.Method [value]: calls it on the scene's active component of that type.</summary>
        static void Click(string[] words, TextWriter output)
        {
            // The target must be exactly two dot-separated parts; "Type" alone or "A.B.C" falls
            // through to the not-found message.
            var name = words.Length > 1 ? words[1].Split('.') : new string[0];
            // Matches the runtime type's short name, without namespace, and takes the first active
            // one found, so a type on several active objects is called on only one of them.
            var target = name.Length != 2 ? null : Engine.Components.OfType<MonoBehaviour>()
                .FirstOrDefault(c => c.GetType().Name == name[0] && c.gameObject.activeInHierarchy);
            // GetMethod finds public methods by name; an overloaded name makes it throw an
            // AmbiguousMatchException, which the caller reports.
            var method = target == null ? null : target.GetType().GetMethod(name[1]);
            if (method == null)
            {
                output.WriteLine("no active " + (words.Length > 1 ? words[1] : "Type.Method") + " in the scene");
                return;
            }
            // Each parameter takes the word at the same position after the name: enums by member
            // name, everything else through Convert.ChangeType in invariant culture, so "click
            // Type.Method 2" passes 2 to an int parameter; extra words are ignored.
            var args = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
                ? Enum.Parse(p.ParameterType, words[2 + i])
                : Convert.ChangeType(words[2 + i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            // Exceptions thrown inside the method arrive wrapped in a TargetInvocationException;
            // Program prints InnerException's message so the method's own error shows.
            method.Invoke(target, args);
        }

        static void Show(TextWriter output)
        {
            var game = GameManager.Api;
            var camera = Camera.main;
            var view = camera.transform.position;
            float halfWidth = camera.orthographicSize * camera.aspect;
            output.WriteLine("status: {0}, mode {1}, camera at {2:F2}", game.Status, game.Mode, view.y);
            // Only active objects without children are listed; childCount also counts inactive
            // children, so an active object whose children are all hidden is left out.
            foreach (var t in game.GameUI.gameObject.GetComponentsInChildren<Transform>(false).Where(t => t.childCount == 0))
            {
                var text = t.GetComponent<Text>();
                var slider = t.GetComponent<Slider>();
                output.WriteLine("  ui " + t.name + (text != null ? ": \"" + text.text.Replace("\n", "\\n") + "\"" : slider != null ? ": " + slider.value.ToString("F2") : ""));
            }
            var balloon = game.BalloonPlayer;
            // An active Char means shown; otherwise an active PopEffect means popped; otherwise
            // hidden.
            output.WriteLine("  balloon " + (balloon.Char.activeSelf ? "shown" : balloon.PopEffect.activeSelf ? "popped" : "hidden"));
            var shield = game.Handle.transform.position;
            output.WriteLine("  shield at ({0:F2}, {1:F2})", shield.x, shield.y);
            foreach (var pattern in Engine.Components.OfType<MonoBasePattern>().Where(p => p.gameObject.activeInHierarchy))
            {
                float y = pattern.transform.position.y;
                // A pattern spans from its y upward by LevelSizeY times its world scale; with the
                // camera at 0 and size 5, one at y 4 with scale 1 covers 4 to 16, overlaps −5 to 5
                // and is printed.
                if (y < view.y + camera.orthographicSize && y + Scene.LevelSizeY * pattern.transform.lossyScale.y > view.y - camera.orthographicSize)
                    output.WriteLine("  pattern {0} #{1} from y {2:F2}, background {3}", pattern.name,
                        pattern.transform.Find("LevelUI").Find("LevelNr").GetComponent<Text>().text, y, pattern.Background.color);
            }
            foreach (var rb in Engine.Components.OfType<Rigidbody2D>().Where(r => r.tag == "Obstacle" && r.gameObject.activeInHierarchy))
            {
                var p = rb.transform.position;
                // Skips bodies outside the camera rectangle; halfWidth is orthographicSize times
                // aspect, for example 5 × 0.5625 = 2.81.
                if (Math.Abs(p.x - view.x) > halfWidth || Math.Abs(p.y - view.y) > camera.orthographicSize) continue;
                var material = rb.GetComponent<Renderer>().sharedMaterial;
                // Prints rotation in whole degrees, only the x scale, "falling" when gravity is
                // non-zero and the shared material's name if there is one.
                output.WriteLine("  obstacle {0} of {1} at ({2:F2}, {3:F2}), turned {4:F0}, scale {5:F2}{6}{7}", rb.name, rb.transform.parent.name,
                    p.x, p.y, rb.rotation, rb.transform.localScale.x, rb.gravityScale != 0 ? ", falling" : "", material != null ? ", " + material.name : "");
            }
        }
    }
}
