// The start's player: resets the game's statics as Unity's domain reload does, builds the
// scene, runs frames and carries out one command at a time, returning the screen's state.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drives the game without a player. The constructor rebuilds the scene from scratch, and every Run
/// returns a one-line state string.
/// </summary>
public class GameHost
{
    public Scene Scene { get; private set; }

    public GameHost(string dataDir)
    {
        // Statics are reset before Scene.Build, so a second host in the same process starts from
        // the same values as the first.
        ReloadDomain();
        Directory.CreateDirectory(dataDir);
        // Set before the scene is built, so anything the scene reads or writes at startup uses
        // dataDir.
        Engine.DataPath = dataDir;
        Scene = Scene.Build();
        // One frame runs before any command, so the first State() reads a screen that has been
        // through an update.
        Engine.Frame();
    }

    // Static fields back to their first values, in the game and in the stand-ins.
    static void ReloadDomain()
    {
        // Covers both the game's types and the engine's types.
        foreach (var assembly in new[] { typeof(GameMgr).Assembly, typeof(UnityEngine.Object).Assembly })
            foreach (var type in assembly.GetTypes())
            {
                // Generic definitions have no concrete statics to set. Types whose names start
                // with '<' can't be written in C# source, so they are skipped.
                if (type.IsGenericTypeDefinition || type.Name.StartsWith("<"))
                    continue;
                // DeclaredOnly means each type clears only its own fields. Constants can't be set,
                // and readonly fields are left for the rerun initializer to assign.
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsLiteral && !field.IsInitOnly)
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                // Fields are zeroed first, then the initializer runs again and restores their
                // declared starting values.
                if (type.TypeInitializer != null)
                {
                    // The runtime runs a type initializer once; a call from IL runs it again.
                    var rerun = new DynamicMethod("Reload" + type.Name, null, Type.EmptyTypes, type.Module, true);
                    var il = rerun.GetILGenerator();
                    il.Emit(OpCodes.Call, type.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    rerun.Invoke(null, null);
                }
            }
    }

    public bool Quit { get { return Engine.QuitRequested; } }

    public void Wait(float seconds)
    {
        // Sixty frames per simulated second, rounded. 0.5 gives 30 frames, 0.01 gives 1 and 0.008
        // gives 0. A negative value runs no frames.
        int frames = (int)Math.Round(seconds * 60);
        // Stops early once the game has asked to quit.
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
            Engine.Frame();
    }

    // One command: click Component.Method, wait SECONDS, key KEYCODE, drag 0..1, pause, resume.
    public string Run(string command)
    {
        // Splits only at the first space, so the argument may contain spaces. An empty command
        // gives verb "", which falls to "unknown command".
        string[] words = command.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (verb)
        {
            case "click":
                // A refused click still reports the state, after the reason.
                string refused = Click(argument);
                if (refused != null)
                    return refused + "\n" + State();
                break;
            case "wait":
                // Invariant culture, so "0.5" parses the same on any machine locale.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    return "bad command: " + command;
                Wait(seconds);
                break;
            case "key":
                // Pressed and released in the next frame.
                if (!Enum.TryParse(argument, out KeyCode key))
                    return "bad command: " + command;
                Engine.KeyUp(key);
                Engine.Frame();
                break;
            case "drag":
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float position))
                    return "bad command: " + command;
                // The position is set between begin and end, so the scroll handler sees one whole
                // drag. 0 is the left end and 1 the right.
                var eventData = new PointerEventData();
                Scene.Scroll.OnBeginDrag(eventData);
                Scene.ScrollRect.horizontalNormalizedPosition = position;
                Scene.Scroll.OnEndDrag(eventData);
                break;
            case "pause":
            case "resume":
                // True for pause and false for resume, sent to every listener.
                Engine.BroadcastMessage("OnApplicationPause", verb == "pause");
                break;
            default:
                return "unknown command: " + command;
        }
        return State();
    }

    string Click(string target)
    {
        // "StartUI.SetBtn_OnClick" splits into "StartUI" and "SetBtn_OnClick". With no dot the
        // method name is "", so nothing is found.
        int dot = target.LastIndexOf('.');
        string typeName = dot < 0 ? target : target.Substring(0, dot);
        string methodName = dot < 0 ? "" : target.Substring(dot + 1);
        MonoBehaviour component = null;
        // When several live behaviours share the type name, the first one wins.
        foreach (var behaviour in Engine.LiveBehaviours())
            if (behaviour.GetType().Name == typeName && behaviour is MonoBehaviour found)
            {
                component = found;
                break;
            }
        // Only public instance methods with no parameters can be clicked.
        MethodInfo method = component == null ? null : component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
        // Only scripts on shown objects are found: a hidden plane's buttons can't be pressed.
        if (method == null)
            return "no button " + target + " on the screen";
        // A target missing from Scene.Buttons skips this check and is invoked directly.
        if (Scene.Buttons.TryGetValue(target, out var button) && !button.isActiveAndEnabled)
            return target + ": the button is locked or hidden";
        method.Invoke(component, null);
        return null;
    }

    // The screen: planes shown, playing state, mode, texts, slider and target, sound, bests.
    public string State()
    {
        var ui = UIController.Inst;
        var game = GameMgr.Inst;
        var shown = new System.Collections.Generic.List<string>();
        // Planes are listed in a fixed order: start, set, playing, pause, end.
        foreach (UIPlane plane in new UIPlane[] { ui.m_StartUI, ui.m_SetUI, ui.m_PlayingUI, ui.m_PauseUI, ui.m_EndUI })
            if (plane.gameObject.activeInHierarchy)
                shown.Add(plane.GetType().Name);
        // The mode is "-" while the start or set plane is shown. Otherwise the Level flag wins
        // over LongLevel, and neither flag means Endless.
        string mode = ui.m_StartUI.gameObject.activeInHierarchy || ui.m_SetUI.gameObject.activeInHierarchy ? "-"
            : game.LevelStart ? "Level" : game.LongLevelStart ? "LongLevel" : "Endless";
        var playing = ui.m_PlayingUI;
        // Invariant culture keeps the decimal point. The slider and target show two places, so 0.5
        // becomes "0.50".
        string text = string.Format(CultureInfo.InvariantCulture,
            "[{0}] state={1} mode={2} count={3} score={4} total={5} slider={6:0.00} target={7:0.00} sound={8} best: level={9} long={10} endless={11}",
            string.Join(",", shown), game.PlayingState, mode, playing.m_CountText.text, playing.m_ScoreText.text,
            playing.m_TotalScoreText.text, game.m_SliderCon.m_Slider.value, game.NormForce,
            AudioController.Inst.IsAudioOn ? "on" : "off",
            GameData.Inst.LevelBestScore, GameData.Inst.LongLevelBestScore, GameData.Inst.BestScore);
        if (ui.m_EndUI.gameObject.activeInHierarchy)
            text += " | end: total=" + ui.m_EndUI.m_TotalScoreText.text + " best=" + ui.m_EndUI.m_BestScoreText.text;
        return text;
    }
}
