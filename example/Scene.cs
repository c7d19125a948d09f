/*
 * Builds the game's scene by hand and returns handles to the parts Program reads. Every GameObject
 * registers itself with Engine when it is made, but no script runs here. Awake, OnEnable and Start
 * come on the first Engine.Step, after Load has filled in every field, in the order the objects
 * were made. Objects switched off here are skipped by the frame loop and by physics until
 * something sets them active. Load clears the engine first, so a second call replaces the scene
 * instead of adding to it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene Unity would load, made from the game's classes with their fields set as the editor
/// would. Art and sound are blank placeholders. W moves the player toward -z, S +z, A +x, D -x.
/// </summary>
public class Scene
{
    /// <summary>
    /// These handles are only read after each step; Scene is not a component, so the engine never
    /// calls it.
    /// </summary>
    public GameObject house, outside, sofa, rug, bed, model, hat, sitting_pose, sleeping_pose;
    public Transform camera;
    public EnergyBar energy_bar;
    public MusicPlayer music;
    public TextMeshProUGUI saved, held;

    public static Scene Load()
    {
        // Clear drops every earlier object but leaves Time.time where it was.
        Engine.Clear();
        var scene = new Scene();

        // GameFlow is made first, so in each pass of the frame loop its messages run before those
        // of any object made later.
        Make("GameFlow").AddComponent<GameFlow>();

        var sfx = Make("Sfx").AddComponent<SfxPlayer>();
        // Three sources share one object, and GetComponent would return only the first, so each
        // one is kept in its own field.
        sfx.sfx_src = sfx.gameObject.AddComponent<AudioSource>();
        sfx.vo_src = sfx.gameObject.AddComponent<AudioSource>();
        sfx.footstep_src = sfx.gameObject.AddComponent<AudioSource>();
        sfx.money_sfx = Sound("money");
        sfx.scroll_sfx = Sound("scroll");
        sfx.typing_sfx = new List<AudioClip> { Sound("typing") };
        sfx.typing_bad_sfx = new List<AudioClip> { Sound("typing_bad") };
        sfx.convo_done_sfx = new List<AudioClip> { Sound("convo_done") };
        sfx.talk_sfx = new List<AudioClip> { Sound("talk") };
        sfx.foot_sfx = new List<AudioClip> { Sound("footstep") };
        sfx.shuffle_sfx = new List<AudioClip> { Sound("shuffle") };

        scene.music = Make("Music").AddComponent<MusicPlayer>();
        scene.music.inside_music = scene.music.gameObject.AddComponent<AudioSource>();
        scene.music.outside_music = scene.music.gameObject.AddComponent<AudioSource>();
        scene.music.inside_music.clip = Sound("indoor_music");
        scene.music.outside_music.clip = Sound("outdoor_music");
        scene.music.inside_music.volume = 0;
        scene.music.outside_music.volume = 0;
        scene.music.lowpass = scene.music.gameObject.AddComponent<AudioLowPassFilter>();

        var fader = Make("World").AddComponent<WorldFader>();
        scene.house = Make("House");
        // Triggers sit at (x, 0, z) with one-unit boxes, and so does the player, so two of them
        // touch only while less than one unit apart on each axis. From the origin, Laptop at z -3
        // is reached by moving toward -z, which W does.
        var laptop = MakeTrigger("Laptop", 0, -3, ETriggerType.Laptop);
        scene.sofa = MakeTrigger("Sofa", 3, 0, ETriggerType.Sofa);
        scene.sofa.AddComponent<MustBeBought>().type = FurnitureType.Sofa;
        // Starts inactive: neither its scripts nor its trigger take part in any frame until it is
        // set active, and its SittingPose child is hidden with it.
        scene.sofa.SetActive(false);
        scene.sitting_pose = Make("SittingPose", 0, 0, scene.sofa.transform);
        scene.rug = Make("Rug");
        scene.rug.AddComponent<MustBeBought>().type = FurnitureType.Rug;
        var stairs_bottom = MakeTrigger("StairsBottom", -2, 0, ETriggerType.NotUpstairs);
        var stairs_top = MakeTrigger("StairsTop", -4, 0, ETriggerType.Upstairs);
        scene.bed = MakeTrigger("Bed", -6, 0, ETriggerType.Bed);
        scene.bed.AddComponent<MustBeBought>().type = FurnitureType.Bed;
        scene.bed.SetActive(false);
        scene.sleeping_pose = Make("SleepingPose", 0, 0, scene.bed.transform);
        scene.outside = Make("Outside");
        fader.only_at_home = new List<GameObject> { scene.house, laptop, scene.sofa, scene.rug, stairs_bottom, stairs_top };
        fader.only_upstairs = new List<GameObject> { scene.bed };
        fader.only_outside = new List<GameObject> { scene.outside };
        MakeTrigger("DoorInside", 0, 3, ETriggerType.AtHome);
        MakeTrigger("DoorOutside", 0, 5, ETriggerType.NotAtHome);

        var spawner = Make("PersonSpawner").AddComponent<PersonSpawner>();
        spawner.parent = Make("People");
        // The prefab is itself a live, active object at the origin that gets frames. Instantiate
        // copies it with its Emoter child and Bubble, and the copy's Converser points to the
        // copy's own Emoter.
        spawner.prefab = Make("Person");
        spawner.prefab.AddComponent<Rigidbody>();
        spawner.prefab.AddComponent<Collider>();
        Walker(spawner.prefab);
        var emoter = Make("Emoter", 0, 0, spawner.prefab.transform).AddComponent<Emoter>();
        emoter.image = Ui("Bubble", emoter.transform, 0, 2, 1, 1).AddComponent<Image>();
        // Hidden at first. Describe adds Bubble only while some person's image is active with a
        // nonzero scale.
        emoter.image.gameObject.SetActive(false);
        emoter.sprites = new List<Sprite> { Art("bubble_moan"), Art("bubble_brag"), Art("bubble_gossip") };
        spawner.prefab.AddComponent<Converser>().emoter = emoter;

        var player_object = Make("Player");
        player_object.tag = "Player";
        player_object.AddComponent<Rigidbody>();
        player_object.AddComponent<Collider>();
        // Walker puts the MovementAnimator on the player itself and returns the Model child, which
        // the NotElsewhere condition below toggles.
        scene.model = Walker(player_object);
        scene.hat = Make("Hat", 0, 0, player_object.transform);
        var player = player_object.AddComponent<Player>();
        player.fader = fader;
        player.home_pointer = Make("HomePointer", 0, 0, player_object.transform);
        player.home_pointer.SetActive(false);

        scene.camera = Make("Camera").transform;
        // From (0, 10, 10), Euler(45, 180, 0) turns the view to face -z and tilts it 45 degrees
        // down, so its centre line meets the ground at the origin.
        scene.camera.localPosition = new Vector3(0, 10, 10);
        scene.camera.localRotation = Quaternion.Euler(45, 180, 0);
        scene.camera.gameObject.AddComponent<CameraControl>();
        // The material only stores SetFloat values and the stub's Blit draws nothing, so blackout
        // is seen only as the number Describe prints.
        scene.camera.gameObject.AddComponent<BlackOut>().blackOutMat = new Material { name = "BlackOut" };

        scene.energy_bar = Ui("EnergyBar", null, -400, 0, 40, 240).AddComponent<EnergyBar>();
        var bar = scene.energy_bar;
        // The parts stack inside the bar: the middle spans y -100 to 100, the top 100 to 120 and
        // the bottom -120 to -100. Mood sits below them at -160.
        bar.bar_top = (RectTransform)Ui("BarTop", bar.transform, 0, 110, 40, 20).transform;
        bar.bar_mid = (RectTransform)Ui("BarMid", bar.transform, 0, 0, 40, 200).transform;
        bar.bar_low = (RectTransform)Ui("BarLow", bar.transform, 0, -110, 40, 20).transform;
        bar.bar_top_img = bar.bar_top.gameObject.AddComponent<Image>();
        bar.bar_mid_img = bar.bar_mid.gameObject.AddComponent<Image>();
        bar.bar_low_img = bar.bar_low.gameObject.AddComponent<Image>();
        bar.mood_img = Ui("Mood", bar.transform, 0, -160, 60, 60).AddComponent<Image>();
        bar.green_top = Art("green_top"); bar.green_mid = Art("green_mid"); bar.green_low = Art("green_low");
        bar.yellow_top = Art("yellow_top"); bar.yellow_mid = Art("yellow_mid"); bar.yellow_low = Art("yellow_low");
        bar.red_top = Art("red_top"); bar.red_mid = Art("red_mid"); bar.red_low = Art("red_low");
        bar.happy = Art("happy"); bar.neutral = Art("neutral"); bar.sad = Art("sad");

        scene.saved = Counter("Saved", ScoreType.Saved, 300);
        scene.held = Counter("Held", ScoreType.Held, 250);

        var word_battle = Make("WordBattle").AddComponent<WordBattle>();
        // If these colours end up in rich-text tags, the stub text drops the tags when it lays out
        // characters, so they add no character boxes.
        word_battle.colstring = "#00ff00";
        word_battle.doublestring = "#ffaa00";
        word_battle.playertext = Ui("TextBox", null, 0, -200, 600, 40).AddComponent<TextMeshProUGUI>();
        word_battle.kb_img = Ui("Keyboard", null, 0, 0, 40, 40).AddComponent<Image>();
        word_battle.kb_img.sprite = Art("keyboard");
        // A child of the keyboard image, 30 to its right and hidden at first; Describe prints x2
        // only while it is active.
        word_battle.kb_timestwo = Ui("x2", word_battle.kb_img.transform, 30, 0, 20, 20);
        word_battle.kb_timestwo.SetActive(false);

        var store = Ui("Store", null, 0, -600, 600, 400).AddComponent<StoreManager>();
        store.num_items = 4;
        store.row = Ui("Row", store.transform, 0, 0, 2400, 400);
        store.sold_out_signs = new List<GameObject>();
        foreach (var item in new[] { "Rug", "Sofa", "Bed", "Hat" })
        {
            // Signs go in the order Rug, Sofa, Bed, Hat, with sign i at x = i times item_width,
            // and all start hidden.
            var sign = Ui("SoldOut" + item, store.row.transform, store.sold_out_signs.Count * store.item_width, 0, 200, 100);
            sign.SetActive(false);
            store.sold_out_signs.Add(sign);
        }

        // All four ConditionalEnable components share one object. Each holds its own condition and
        // target, and GetComponent would find only the first.
        var conditions = Make("Conditions");
        Show(conditions, EnableCondition.Sitting, scene.sitting_pose);
        Show(conditions, EnableCondition.Sleeping, scene.sleeping_pose);
        Show(conditions, EnableCondition.NotElsewhere, scene.model);
        Show(conditions, EnableCondition.Hat, scene.hat);
        return scene;
    }

    /// <summary>
    /// The parent is set before the position, and in this stub assigning a parent does not keep the
    /// world position, so x and z are local to the parent. y is always 0.
    /// </summary>
    static GameObject Make(string name, float x = 0, float z = 0, Transform parent = null)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, 0, z);
        return made;
    }

    static GameObject MakeTrigger(string name, float x, float z, ETriggerType type)
    {
        var made = Make(name, x, z);
        // A one-unit box by default. As a trigger it reports overlaps only with objects that have
        // a Rigidbody, which the player and the person prefab get.
        made.AddComponent<Collider>().isTrigger = true;
        made.AddComponent<Trigger>().type = type;
        return made;
    }

    static GameObject Ui(string name, Transform parent, float x, float y, float width, float height)
    {
        var made = new GameObject(name);
        // The RectTransform replaces the Transform the constructor made, so parent and position go
        // on the new one. UI positions use x and y, not Make's x and z.
        made.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    /// <summary>A "Model" child with a body and two legs, animated by a MovementAnimator.</summary>
    static GameObject Walker(GameObject owner)
    {
        var model = Make("Model", 0, 0, owner.transform);
        var anim = owner.AddComponent<MovementAnimator>();
        anim.body = Make("Body", 0, 0, model.transform).transform;
        anim.legl = Make("LegL", -0.2f, 0, anim.body).transform;
        anim.legr = Make("LegR", 0.2f, 0, anim.body).transform;
        return model;
    }

    static TextMeshProUGUI Counter(string name, ScoreType type, float y)
    {
        var made = Ui(name, null, 400, y, 200, 40);
        var text = made.AddComponent<TextMeshProUGUI>();
        made.AddComponent<ScoreCounter>().type = type;
        return text;
    }

    static void Show(GameObject owner, EnableCondition condition, GameObject target)
    {
        var enable = owner.AddComponent<ConditionalEnable>();
        enable.condition = condition;
        enable.target = target;
    }

    /// <summary>
    /// Art and sound carry only a name, which is what Describe prints for sprites and played clips.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };
    static AudioClip Sound(string name) => new AudioClip { name = name };
}
