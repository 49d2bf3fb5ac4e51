// The scene the Unity editor would have saved, built in code: every object and field the scripts
// reference or Find, inactive where the game shows it later, and the assets they load, under an
// inactive holder so they never wake. Art is blank: a sprite carries only its name.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null)
            go.transform.SetParent(parent);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component => Obj(name, parent, typeof(T)).GetComponent<T>();

    static T UI<T>(string name, Transform parent) where T : Component => Obj(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = UI<Text>(name, parent);
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent)
    {
        Button b = UI<Button>(name, parent);
        b.gameObject.AddComponent<Image>();
        return b;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject Effect(string name, Transform parent, bool withChild)
    {
        GameObject fx = Obj(name, parent, typeof(ParticleSystem), typeof(DelayDestroy));
        fx.GetComponent<DelayDestroy>().t = 1;
        if (withChild)
            Obj("sub", fx.transform, typeof(ParticleSystem));
        return fx;
    }

    public static void Build()
    {
        // Assets.
        Transform assets = Hidden(Obj("assets", null)).transform;
        string[] sheets = { GameConfig.Tex_Shape0, GameConfig.Tex_Shape1, GameConfig.Tex_Shape2 };
        for (int sheet = 0; sheet < 3; sheet++)
        {
            var sprites = new System.Collections.Generic.List<Sprite>();
            for (int skin = 4 * sheet; skin < Math.Min(4 * sheet + 4, 11); skin++)
                foreach (string part in new[] { "0", "1", "2", "dot" })
                    sprites.Add(new Sprite { name = skin + "_" + part });
            Resources.Add(sheets[sheet], sprites.ToArray());
        }
        GameObject gRing = Obj("GRing", assets, typeof(RingGroup));
        Obj("rings", gRing.transform);
        Obj("dot", gRing.transform, typeof(SpriteRenderer));
        GameObject pRing = Obj("PRing", assets, typeof(RingGroup));
        Obj("rings", pRing.transform);
        GameObject ring = Obj("ring", assets, typeof(SpriteRenderer), typeof(Ring));
        Resources.Add(GameConfig.Prefab_GRing, gRing);
        Resources.Add(GameConfig.Prefab_PRing, pRing);
        Resources.Add(GameConfig.Prefab_Ring, ring);
        GameObject trail = Obj("fx_ElimTrail", assets, typeof(Renderer));
        trail.GetComponent<Renderer>().material = new Material { name = "trail" };
        Text combine = Label("combineT", assets);
        var nextShapes = new GameObject[10];
        for (int i = 0; i < 10; i++)
            nextShapes[i] = UI<Image>("shape" + (i + 1), assets).gameObject;

        // Camera, backgrounds, the tutorial's parents and the managers.
        GameObject cam = Obj("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        Obj("bg_main", null);
        GameObject bgGame = Obj("bg_game", null);
        GameObject bgGuide = Obj("bg_guide", null);
        Obj("hand", null);
        Obj("Mask", null);
        Obj("AppUtils", null, typeof(AppUtils));
        SoundMgr sound = Add<SoundMgr>("SoundMgr", null);
        sound.bgmAs = sound.gameObject.AddComponent<AudioSource>();
        sound.soundAs = sound.gameObject.AddComponent<AudioSource>();
        sound.ringPut_ac = new AudioClip { name = "ringPut" };
        sound.ringMake_ac = new AudioClip { name = "ringMake" };
        sound.click_ac = new AudioClip { name = "click" };
        sound.destroy_ac = new AudioClip { name = "destroy" };
        sound.chan_ac = new AudioClip { name = "chan" };
        Obj("TimeMgr", null, typeof(TimeMgr));
        Obj("pool", null, typeof(QPool));
        Obj("LangMgr", null, typeof(LangMgr));
        Obj("SdkMgr", null, typeof(SdkMgr));
        Obj("Umeng", null, typeof(UmengManager), typeof(Example));

        // The menu, the game view, the board and the end view.
        MainView main = UI<MainView>("main", null);
        GameObject gameObj = Hidden(Obj("game", null, typeof(RectTransform), typeof(GameView), typeof(Hand), typeof(Mask)));
        GameGroup board = Hidden(Obj("board", null, typeof(GameGroup))).GetComponent<GameGroup>();
        EndView end = Hidden(Obj("end", null, typeof(RectTransform), typeof(EndView))).GetComponent<EndView>();
        Transform g = gameObj.transform, e = end.transform;
        var mainView = new[] { main.transform };
        var gameView = new[] { g, board.transform };

        main.mainView = mainView;
        main.gameView = gameView;
        main.modeBasic_btn = Btn("modeBasic_btn", main.transform);
        main.modeTime_btn = Btn("modeTime_btn", main.transform);
        main.guide_btn = Btn("guide_btn", main.transform);
        main.sound_btn = Btn("sound_btn", main.transform);
        main.images = new[] { new Sprite { name = "sound_on" }, new Sprite { name = "sound_off" } };

        GameView game = gameObj.GetComponent<GameView>();
        game.hand = gameObj.GetComponent<Hand>();
        game.hand.prefab_hand = Obj("hand", assets, typeof(SpriteRenderer));
        game.hand.prefab_road = Obj("road", assets, typeof(SpriteRenderer));
        game.mask = gameObj.GetComponent<Mask>();
        game.mask.prefab_mask = Obj("mask", assets, typeof(SpriteRenderer));
        game.gameGroup = board;
        game.SpriteDefault_Mat = new Material { name = "SpriteDefault" };
        game.blend_Mat = new Material { name = "blend" };
        game.game_bg = bgGame;
        game.guide_bg = bgGuide;
        game.fx_ElimTrail = trail;
        game.mainView = mainView;
        game.gameView = gameView;
        game.EndView = end;
        game.combineT_prefab = combine.gameObject;
        game.top_bar = UI<Image>("top_bar", g).gameObject;
        Transform bar = game.top_bar.transform;
        game.back_btn = Btn("back_btn", bar);
        game.backInGuide_btn = Btn("backInGuide_btn", bar);
        Hidden(game.backInGuide_btn.gameObject);
        game.earse_btn = Btn("earse_btn", bar);
        game.watch = UI<Image>("watch", bar);
        game.time_t = Label("time_t", game.watch.transform);
        game.curScore_t = Label("curScore_t", bar);
        game.bestScore_t = Label("bestScore_t", bar);
        UI<Image>("best_icon", game.bestScore_t.transform);
        game.guide_bar = UI<Image>("guide_bar", g).gameObject;
        game.guide_t = Label("guide_t", game.guide_bar.transform);
        game.guide_text1 = Label("guide_text1", g, "Match the colors to score.");
        game.guide_text2 = Label("guide_text2", g, "Rings can be stacked.");
        Transform arrows0 = Hidden(UI<Image>("guideStep0", g).gameObject).transform, arrows1 = Hidden(UI<Image>("guideStep1", g).gameObject).transform;
        game.guideStep0_arrows = new[] { UI<Image>("arrow0_0", arrows0).transform, UI<Image>("arrow0_1", arrows0).transform };
        game.guideStep1_arrows = new[] { UI<Image>("arrow1_0", arrows1).transform, UI<Image>("arrow1_1", arrows1).transform };
        game.EndAlert = UI<Image>("EndAlert", g).gameObject;
        game.end_btn = Btn("end_btn", game.EndAlert.transform);
        game.end_t = Label("end_t", game.EndAlert.transform);
        game.endAlert_t = Label("endAlert_t", game.end_btn.transform);
        game.gView = UI<Image>("gView", g).transform;
        game.playerGroup = Add<PlayerGroup>("tray", g);
        game.playerGroup.Prefab_PRing = pRing;

        VideoAlert alert = Hidden(Obj("videoAlert", g, typeof(RectTransform), typeof(VideoAlert), typeof(Image))).GetComponent<VideoAlert>();
        game.videoAlert = alert.gameObject;
        alert.box = alert.GetComponent<Image>();
        alert.context = UI<Image>("context", alert.transform).transform;
        alert.video_btn = Btn("video_btn", alert.context);
        alert.close_btn = Btn("close_btn", alert.context);
        alert.close2_btn = Btn("close2_btn", alert.context);
        alert.tip_t = Label("tip_t", alert.context);
        alert.up = UI<Image>("up", alert.transform);
        alert.down = UI<Image>("down", alert.transform);

        board.Prefab_GRing = gRing;
        board.lineElim_fx = Effect("lineElim_fx", assets, true);
        board.bmob_fx = Effect("bmob_fx", assets, true);
        board.block_fx = Effect("block_fx", assets, false);

        end.mainView = main.gameObject;
        end.GameView = new[] { gameObj, board.gameObject };
        end.PleyerGroupVisible = game.playerGroup.gameObject;
        end.Mid = UI<Image>("Mid", e).gameObject;
        Transform mid = end.Mid.transform;
        end.bestScore_t = Label("bestScore_t", mid);
        Label("new", end.bestScore_t.transform);
        end.curScore_t = Label("curScore_t", mid);
        Label("score_label", end.curScore_t.transform, "Score");
        end.tip_t = Label("tip_t", mid);
        end.desc_t = Label("desc_t", mid);
        end.video_ui = UI<Image>("video_ui", mid).gameObject;
        end.shape1 = UI<Image>("shape1", end.video_ui.transform).transform;
        end.video_btn = Btn("video_btn", end.video_ui.transform);
        end.video_t = Label("video_t", end.video_ui.transform);
        end.video_imgs = new[] { end.video_ui.GetComponent<Image>() };
        end.nextShapeParent = UI<Image>("nextShape", mid).transform;
        end.nextShapes = nextShapes;
        end.Bottom = UI<Image>("Bottom", e).gameObject;
        Transform bottom = end.Bottom.transform;
        end.reset_btn = Btn("reset_btn", bottom);
        end.record_btn = Btn("record_btn", bottom);
        end.share_btn = Btn("share_btn", bottom);
        end.replay_btn = Btn("replay_btn", bottom);
        end.recordScore_t = Label("recordScore_t", e);
    }
}
