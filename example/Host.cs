// The host's part that Unity's player would do: loads the scene, runs frames of 0.02 s on an
// 854 x 480 screen, and turns typed commands into input and contacts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class Host
{
    public const string Help = "commands: tap X Y | click NAME | key NAME | wait S | touch A B | hit A B | show\n";

    public Host()
    {
        Scene.Build();
        Engine.Step();
    }

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Host host = new Host();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(host.Run(line));
        }
        if (Application.quitRequested) Console.WriteLine("the game quit");
        else PlayerPrefs.Save();
    }

    // Runs one command and returns what it prints.
    public string Run(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.Length == 0 ? "" : w[0] + w.Length)
            {
                case "tap3":
                    Input.Press(Num(w[1]), Num(w[2]));
                    Engine.Step();
                    return "";
                case "click2":
                    tk2dUIItem bt = Shown<tk2dUIItem>(w[1], true);
                    if (bt == null) return "no button " + w[1] + " is shown\n";
                    try
                    {
                        bt.Click();
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                    Engine.Step();
                    return "";
                case "key2":
                    Input.Hold((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                    Engine.Step();
                    return "";
                case "wait2":
                    for (int i = (int)Math.Round(Num(w[1]) / Time.deltaTime); i > 0 && !Application.quitRequested; i--) Engine.Step();
                    return "";
                case "touch3":
                case "hit3":
                    Collider2D ca = Shown<Collider2D>(w[1], false), cb = Shown<Collider2D>(w[2], false);
                    if (ca == null || cb == null) return "nothing named " + (ca == null ? w[1] : w[2]) + " is shown\n";
                    GameObject a = ca.gameObject, b = cb.gameObject;
                    if (w[0] == "hit")
                    {
                        a.SendMessage("OnCollisionEnter2D", new Collision2D(b));
                        b.SendMessage("OnCollisionEnter2D", new Collision2D(a));
                        return "";
                    }
                    a.SendMessage("OnTriggerEnter2D", cb);
                    b.SendMessage("OnTriggerEnter2D", ca);
                    a.SendMessage("OnTriggerStay2D", cb);
                    b.SendMessage("OnTriggerStay2D", ca);
                    return "";
                case "show1":
                    return Show();
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException)
        {
            return "not understood: " + line + "\n" + Help;
        }
        return Help;
    }

    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // The first active object, in hierarchy order, with a T whose name is the word (or starts with it).
    public static T Shown<T>(string word, bool exact) where T : Component
    {
        foreach (Transform t in Engine.Walk())
        {
            T c = t.GetComponent<T>();
            if (c != null && t.gameObject.activeInHierarchy && (exact ? t.name == word : t.name.StartsWith(word))) return c;
        }
        return null;
    }

    // What a player would see and hear.
    string Show()
    {
        StringBuilder s = new StringBuilder();
        bool main = GameObject.Find("MainScene") != null;
        AudioSource music = BackgroundMusicController.Instance.GetComponent<AudioSource>();
        AudioSource effects = EffectMusicController.Instance.GetComponent<AudioSource>();
        s.AppendLine("scene: " + (main ? "MainScene" : "TitleScene"));
        s.AppendLine("music: " + (music.clip == null ? "-" : music.clip.name) + (music.isPlaying ? " playing" : " paused"));
        List<string> heard = new List<string>();
        foreach (string clip in effects.played)
        {
            int n = effects.played.FindAll(c => c == clip).Count;
            string entry = n > 1 ? clip + " x" + n : clip;
            if (!heard.Contains(entry)) heard.Add(entry);
        }
        s.AppendLine("effects: " + string.Join(", ", heard));
        effects.played.Clear();
        int grounds = 0;
        List<string> buttons = new List<string>(), enemies = new List<string>();
        foreach (Transform t in Engine.Walk())
        {
            if (!t.gameObject.activeInHierarchy) continue;
            if (t.GetComponent<tk2dUIItem>() != null) buttons.Add(t.name);
            if (t.GetComponent<Ground>() != null) grounds++;
            if (t.GetComponent<BlueEnermy>() != null || t.GetComponent<RedEnermy>() != null)
            {
                enemies.Add(t.name.Replace("Enermy(Clone)", "") + " " + t.position + " " + t.GetComponent<tk2dSpriteAnimator>().clip);
            }
        }
        s.AppendLine("buttons: " + string.Join(" ", buttons));
        if (main)
        {
            Transform hero = GameObject.Find("Hero").transform;
            tk2dSpriteAnimator body = hero.Find("Body").GetComponent<tk2dSpriteAnimator>();
            s.AppendLine("score: " + GameObject.Find("Score").GetComponent<tk2dTextMesh>().text);
            s.AppendLine("hero: " + hero.position + (body.Playing ? " clip " + body.clip : " sprite " + body.GetComponent<tk2dSprite>().spriteName)
                + (body.Paused ? " (paused)" : "") + (hero.Find("HeroLeg").gameObject.activeSelf ? ", legs running" : ", no legs"));
            s.AppendLine("enemies: " + string.Join("; ", enemies));
            s.AppendLine(string.Format(CultureInfo.InvariantCulture, "camera x: {0:0.00}; grounds: {1}", GameObject.Find("MainCamera").transform.position.x, grounds));
            if (GameObject.Find("Guide") != null) s.AppendLine("guide shown");
            if (GameObject.Find("PausePanel") != null) s.AppendLine("pause panel shown");
        }
        else
        {
            Transform rank = GameObject.Find("RankPanel").transform;
            s.AppendLine("rank panel: " + rank.GetComponent<tk2dTextMesh>().text + (rank.position.y < Screen.height / 100f ? " (in view)" : " (hidden)"));
        }
        Engine.Repaint();
        if (GUI.shown.Count > 0) s.AppendLine("window: " + string.Join(" ", GUI.shown));
        return s.ToString();
    }
}
