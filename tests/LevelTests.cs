using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.VFX;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>A new process: no sideways gravity, and a seeded draw of the tower.</summary>
    public LevelTests()
    {
        Physics2D.gravity = new Vector2(0, -9.81f);
        UnityEngine.Random.Source = new System.Random(1);
    }

    /// <summary>The Game scene as its scripts reach it: the tower builder with its window, platform and
    /// sprite templates, the rain, the character with a PlayerAnim per outfit, the giraffe and the
    /// rainbow backdrop. Built inactive and woken at once, as a scene load does.</summary>
    static GameObject BuildGameScene()
    {
        var scene = new GameObject("Game");
        scene.SetActive(false);
        GameObject Obj(string name, Transform parent, params Type[] types)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent ?? scene.transform, false);
            foreach (var t in types) go.AddComponent(t);
            return go;
        }
        GameObject Window(string name)
        {
            var w = Obj(name, null, typeof(Animator), typeof(Collider2D), typeof(SpriteRenderer));
            Obj("Ground", w.transform, typeof(Collider2D)).tag = "window";
            return w;
        }
        var manager = Obj("GenrateWindowManager", null, typeof(GenrateWindowManager)).GetComponent<GenrateWindowManager>();
        var normal = Window("Window");
        // The platform's floor sits 4 below its root: under the question windows (3.3 below the root)
        // and level with the row above the last step.
        var platform = Obj("Plateform", null);
        var floor = Obj("Platform", platform.transform, typeof(Platform), typeof(Collider2D));
        floor.tag = "Platform";
        floor.transform.localPosition = new Vector3(0, -4, 0);
        Obj("Des", Obj("yuyindi", platform.transform).transform, typeof(TextMesh));
        var sprite = Obj("SpritePrefab", null, typeof(SpriteRenderer));
        sprite.SetActive(false);
        var rain = Obj("Rain", null, typeof(RainEffect), typeof(VisualEffect));
        var character = Obj("Character", null, typeof(CharacterController2D), typeof(Rigidbody2D));
        character.transform.position = new Vector3(0, -11.5f, 0);
        var anims = Enumerable.Range(0, 4).Select(i =>
        {
            var a = Obj("PlayerAnim" + i, character.transform, typeof(Animator), typeof(PlayerAnim));
            Set(a.GetComponent<PlayerAnim>(), "mAnimator", a.GetComponent<Animator>());
            Set(a.GetComponent<PlayerAnim>(), "mCharacterController2D", character.GetComponent<CharacterController2D>());
            Set(a.GetComponent<PlayerAnim>(), "mRigidbody2D", character.GetComponent<Rigidbody2D>());
            return a.GetComponent<PlayerAnim>();
        }).ToList();
        Set(character.GetComponent<CharacterController2D>(), "PlayerAnims", anims);
        Set(character.GetComponent<CharacterController2D>(), "mPlayerAnim", anims[0]);
        Obj("Giraffe", null, typeof(GiraffeEffect), typeof(Animator));
        var bg = Obj("RainbowBg", null, typeof(RainbowBg), typeof(SpriteRenderer));
        Set(bg.GetComponent<RainbowBg>(), "SpriteRenderer", bg.GetComponent<SpriteRenderer>());
        Set(rain.GetComponent<RainEffect>(), "rainEffect", rain.GetComponent<VisualEffect>());
        Set(manager, "WindowsPrefabs", new[] { normal, Window("AngleWindow"), Window("RainbowWindow"), Window("GiraffeWindow") }.ToList());
        Set(manager, "NormalWindows", new[] { normal }.ToList());
        Set(manager, "PlateformPrefab", platform);
        Set(manager, "SpritePrefab", sprite);
        Set(manager, "RainEffect", rain.GetComponent<RainEffect>());
        Set(manager, "mCharacterConteController2D", character.GetComponent<CharacterController2D>());
        scene.SetActive(true);
        return scene;
    }


    static PlayerAnim Anim => Get<PlayerAnim>(CharacterController2D.Instance, "mPlayerAnim");
    static Animator Animator => Get<Animator>(Anim, "mAnimator");
    static Dictionary<int, LayerData> Layers => Get<Dictionary<int, LayerData>>(GenrateWindowManager.Instance, "layerDatasDic");

    /// <summary>The character comes down on a collider, as the physics would report it.</summary>
    static void Land(Component target)
    {
        Animator.Play("fall");
        CharacterController2D.Instance.transform.position = target.transform.position;
        CharacterController2D.Instance.SendMessage("OnCollisionEnter2D", new Collision2D(target is Platform ? target.GetComponent<Collider2D>() : Ground(target)));
        Animator.Play("qieIdle");
    }

    /// <summary>Enters the level the player has reached from the main menu, on a built Game scene.</summary>
    static void EnterLevel()
    {
        EnterMainMenu();
        BuildGameScene();
        Click("BtnStart");
        PlayerLoop.Wait(2);
    }

    static PropItem Prop(int id) => Find("ItemGrid").transform.GetChild(id).GetComponent<PropItem>();

    /// <summary>Taps a prop's button in the game view, then steps half a second unless told not to.</summary>
    static void UseProp(int id, bool wait = true)
    {
        Prop(id).GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
        if (wait) PlayerLoop.Wait(0.5f);
    }

    static Collider2D Ground(Component window) => window.transform.Find("Ground").GetComponent<Collider2D>();
    static bool Played(string clip) => UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(s => s.clip != null && s.clip.name == clip);
    static Rigidbody2D Body => CharacterController2D.Instance.GetComponent<Rigidbody2D>();

    [Fact]
    public void PlayingALevelBuildsTheTowerScoresTheAnswersAndTheEndRaisesTheLevel()
    {
        EnterLevel();
        var gm = GenrateWindowManager.Instance;
        var layers = Layers;
        Assert.Equal("第1关", TextOf("TextLevel"));
        // Level 1 asks two questions: a platform with the question, four answer windows (one right),
        // 4 to 6 rows of steps, and the end platform on top.
        var platforms = layers.Keys.Where(k => layers[k].IsPlatform).ToList();
        Assert.Equal(3, platforms.Count);
        Assert.Equal(layers.Count, platforms.Last());
        Assert.True(layers[platforms.Last()].mPlatform.GetIsEnd());
        Assert.Equal(new[] { "找出三角形", "找出正方形" }, platforms.SkipLast(1).Select(k => layers[k].mPlatform.transform.parent.Find("yuyindi/Des").GetComponent<TextMesh>().text));
        foreach (var k in platforms.SkipLast(1))
        {
            Assert.Equal(new[] { WindowQuestionType.WrongAnswer, WindowQuestionType.WrongAnswer, WindowQuestionType.WrongAnswer, WindowQuestionType.Answer },
                layers[k + 1].windows.Select(w => w.WindowQuestionType).OrderBy(t => t));
            Assert.InRange(platforms.First(p => p > k) - k - 2, 4, 6);
        }
        Assert.False(gm.BEffect);

        // On the first platform the question is read out after two seconds.
        Land(layers[1].mPlatform);
        PlayerLoop.Wait(2.1f);
        Assert.True(Played("q1"));

        // A wrong answer shakes the character, costs one star and drops the window's ground for a
        // second; a second miss on the same question costs nothing more.
        var wrong = layers[2].windows.First(w => w.WindowQuestionType == WindowQuestionType.WrongAnswer);
        Land(wrong);
        Assert.True(Animator.GetBool("Shake"));
        Assert.Equal(2, gm.CurStars);
        Assert.False(Ground(wrong).enabled);
        PlayerLoop.Wait(1.1f);
        Assert.True(Ground(wrong).enabled);
        Land(wrong);
        Assert.Equal(2, gm.CurStars);

        // The right answer: the character grabs at the next idle, then jumps two layers up.
        Land(layers[2].windows.First(w => w.WindowQuestionType == WindowQuestionType.Answer));
        Anim.EnterIdelState();
        Assert.True(Animator.GetBool("Grab"));
        PlayerLoop.Step();
        Anim.EnterIdelState();
        Assert.True(Animator.GetBool("Jump"));
        Animator.Play("jump");
        Anim.StartJupm();
        Assert.True(Body.velocity.y > 0);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name.Contains("jump"));
        PlayerLoop.Step();
        Assert.Equal(Body.velocity.y, Animator.GetFloat("VelocityY"));
        PlayerLoop.Wait(1.5f);

        // The end platform raises the player's level and opens the pass reward with the stars kept.
        Land(layers[layers.Count].mPlatform);
        Assert.Equal(2, PlayerData.Instance.CurLevelID);
        var reward = Screen<PassRewardPanel>(UIType.PassReward);
        Assert.True(reward.isActiveAndEnabled);
        Assert.Equal(2, reward.Answer);
    }

    [Fact]
    public void AJumpPeaksAboveItsTargetAndItsSidewaysPullEnds()
    {
        EnterLevel();
        var cc = CharacterController2D.Instance;
        var from = cc.transform.position;
        // 2.905 up plus the 2 of headroom is a 1-second rise: 9.81 up, 4 sideways, and a sideways pull
        // of -4 that ends after that second.
        Assert.Equal(1, cc.JumpToTarget(from + new Vector3(2, 2.905f, 0)), 3);
        Assert.Equal(4, Body.velocity.x, 3);
        Assert.Equal(9.81f, Body.velocity.y, 3);
        Assert.Equal(-4, Physics2D.gravity.x, 3);
        PlayerLoop.Wait(1.1f);
        Assert.Equal(new Vector2(0, -9.81f), Physics2D.gravity);
        Assert.Equal(3, cc.GetJumpToTargetTime(from + Vector3.left * 6));
        Assert.Equal(2, cc.GetJumpToTargetTime(from + Vector3.right));
    }

    [Fact]
    public void TheEraserHidesAtMostTheThreeWrongAnswersAndOnlyBeforeAQuestion()
    {
        EnterLevel();
        var layers = Layers;
        PlayerData.Instance.AddProp(1, 5);
        Land(layers[1].mPlatform);
        // Four quick taps: three wrong windows fade out, the fourth is refused with a toast and the
        // prop kept (run apart, so that a tap that never returns fails the test).
        Assert.True(System.Threading.Tasks.Task.Run(() => { for (int i = 0; i < 4; i++) UseProp(1, false); }).Wait(5000));
        Assert.Equal("每题最多可去除3个错误答案", TextOf("TextToast"));
        PlayerLoop.Wait(0.6f);
        Assert.Equal(new[] { WindowQuestionType.Answer }, layers[2].windows.Where(w => w.gameObject.activeSelf).Select(w => w.WindowQuestionType));
        Assert.Equal(2, PlayerData.Instance.GetPropCount(1));
        // Away from a question it does nothing but say where to use it.
        Land(layers[3].windows[0]);
        UseProp(1);
        Assert.Equal("请在答题窗户前使用魔法橡皮擦", TextOf("TextToast"));
        Assert.Equal(2, PlayerData.Instance.GetPropCount(1));
    }

    [Fact]
    public void TheSevenPropsActInTheLevelAndAnEmptyOneOpensTheShop()
    {
        EnterLevel();
        var layers = Layers;
        var question = layers[2];
        // An empty prop opens the shop on its purchase box.
        UseProp(5);
        Assert.True(Screen<ShopPanel>(UIType.ShopPanel).isActiveAndEnabled);
        Assert.Equal(5, Find("productbtn").GetComponent<ProductBtn>().TargetID);
        UIMgr.Instance.CloseCurUI();
        for (int id = 1; id <= 7; id++) PlayerData.Instance.AddProp(id, 1);
        Assert.Equal("1", Prop(5).transform.Find("CountBG/TextCount").GetComponent<Text>().text);
        Land(layers[1].mPlatform);

        // Eraser: a wrong window fades out. Show answer: the answer's shape pulses under a spinning
        // ring. New question: four fresh windows. Wand: nothing to clear here, so it is kept.
        UseProp(1);
        Assert.Equal(2, question.windows.Count(w => w.gameObject.activeSelf && w.WindowQuestionType == WindowQuestionType.WrongAnswer));
        UseProp(7);
        PlayerLoop.Wait(0.5f);
        Assert.Equal(1.4f, question.answerWindow.transform.Find("SpritePrefab(Clone)").localScale.x, 2);
        Assert.NotNull(question.answerWindow.transform.Find("Image_zhuan1(Clone)"));
        var old = question.windows.ToList();
        UseProp(6);
        Assert.All(old, w => Assert.False(w));
        Assert.Equal(4, question.windows.Count(w => w.gameObject.activeSelf));
        Assert.Equal(question.answerWindow, question.windows.Single(w => w.WindowQuestionType == WindowQuestionType.Answer).gameObject);
        UseProp(3);
        Assert.Equal("现在没有需要清除的障碍", TextOf("TextToast"));

        // Tape: a straight flight at 15 up to a window six layers up, gravity off until it is reached.
        var from = CharacterController2D.Instance.transform.position;
        UseProp(5);
        Animator.Play("jump");
        Anim.StartJupm();
        float t = (layers[7].windows[0].transform.position.y - from.y) / 15;
        Assert.Equal(15, Body.velocity.y);
        Assert.Equal(0, Body.gravityScale);
        Assert.Contains(layers[7].windows, w => Math.Abs(w.transform.position.x - from.x - Body.velocity.x * t) < 0.01f);
        PlayerLoop.Wait(t + 0.05f);
        Assert.Equal(new Vector2(0, 8), Body.velocity);
        Assert.Equal(1, Body.gravityScale);

        // Giraffe: it walks in and throws the character to the end platform over a rainbow backdrop.
        Animator.Play("qieIdle");
        UseProp(4);
        PlayerLoop.Wait(0.85f);
        Assert.True(Animator.GetBool("Jump"));
        Animator.Play("jump");
        Anim.StartJupm();
        var bg = Find("RainbowBg").GetComponent<SpriteRenderer>();
        t = (layers[layers.Count].mPlatform.transform.parent.position.y - from.y) / 15;
        Assert.Equal(0, Body.gravityScale);
        PlayerLoop.Wait(0.3f);
        Assert.Equal(1, bg.color.a);
        PlayerLoop.Wait(t + 0.3f);
        Assert.Equal(0, bg.color.a);
        Assert.Equal(1, Body.gravityScale);

        // Rainbow: three jumps up the next three layers, each under a rainbow from the character to
        // its target, which goes two seconds after it is drawn.
        Land(layers[1].mPlatform);
        UseProp(2, false);
        for (int n = 2; n <= 4; n++)
        {
            PlayerLoop.Step(2);
            Animator.Play("jump");
            Anim.StartJupm();
            var start = CharacterController2D.Instance.transform.position;
            var rainbow = UnityEngine.Object.FindObjectsOfType<RainbowMesh>().Last();
            PlayerLoop.Step(5);              // half drawn: no triangle reaches the unrevealed vertices at the origin
            var half = rainbow.GetComponent<MeshFilter>().sharedMesh;
            Assert.DoesNotContain(half.GetTriangles(0), i => half.vertices[i] == Vector3.zero);
            PlayerLoop.Wait(1.2f);
            var v = rainbow.GetComponent<MeshFilter>().sharedMesh.vertices;
            var end = (v[^1] + v[^2]) / 2;
            Assert.Equal(start, (v[0] + v[1]) / 2);
            var target = n == 2 ? question.answerWindow.transform : layers[n].windows.Select(w => w.transform).Single(w => w.position == end);
            Assert.Equal(target.position, end);
            Land(target);
        }
        PlayerLoop.Wait(2);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<RainbowMesh>());
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 0, 0 }, Enumerable.Range(1, 7).Select(PlayerData.Instance.GetPropCount));
        Assert.True(Prop(5).transform.Find("AddBG").gameObject.activeSelf);
    }

    [Fact]
    public void RainBlocksEveryPropButTheWandWhichClearsItUntilTheLevelEnds()
    {
        EnterMainMenu();
        PlayerData.Instance.AddLevel();
        BuildGameScene();
        Click("BtnStart");
        PlayerLoop.Wait(2);
        var gm = GenrateWindowManager.Instance;
        var rain = Find("Rain");
        Assert.True(gm.BEffect);
        Assert.Equal(1, rain.GetComponent<VisualEffect>().GetFloat("Alpha"));
        PlayerData.Instance.AddProp(3, 1);
        PlayerData.Instance.AddProp(6, 1);
        Land(Layers[1].mPlatform);
        UseProp(6);
        Assert.Equal("请先使用魔法棒清除障碍", TextOf("TextToast"));
        Assert.Equal(1, PlayerData.Instance.GetPropCount(6));
        UseProp(3);
        Assert.False(gm.BEffect);
        Assert.Equal(0, rain.GetComponent<VisualEffect>().GetFloat("Alpha"));
        Assert.Equal(0, PlayerData.Instance.GetPropCount(3));
        PlayerLoop.Wait(2);
        Assert.False(rain.activeSelf);
        UseProp(6);
        Assert.Equal(0, PlayerData.Instance.GetPropCount(6));
        // A restart keeps the rain away; reaching the end forgets the wand.
        Click("BtnSetup");
        Click("ResetBtn");
        Assert.False(gm.BEffect);
        Assert.True(PlayerData.Instance.GetUseMagicWand(2));
        Land(Layers[Layers.Count].mPlatform);
        Assert.False(PlayerData.Instance.GetUseMagicWand(2));
        // Rain turned off and on again within its two-second fade stays on.
        gm.SetRain(true);
        gm.SetRain(false);
        PlayerLoop.Wait(1);
        gm.SetRain(true);
        PlayerLoop.Wait(1.5f);
        Assert.True(rain.activeSelf);
    }

    /// <summary>Opens the pass reward as the end platform does, the last one closed as its buttons do.</summary>
    static PassRewardPanel Pass(int level, int stars)
    {
        if (UIMgr.Instance.UIDic.TryGetValue(UIType.PassReward, out var last)) last.gameObject.SetActive(false);
        UIMgr.Instance.OpenUI(UIType.PassReward, OpenUIMsgType.None, new PassRewardPanel.RewardData { level = level, stars = stars });
        PlayerLoop.Wait(2.1f);
        return Screen<PassRewardPanel>(UIType.PassReward);
    }

    [Fact]
    public void ThePassRewardPaysGoldByTheFormulaShowsTheStarsAndGivesTheProps()
    {
        EnterMainMenu();
        // BasicGold + BasicNum × Difficult × stars / QuestionNum, and a star for each star kept.
        foreach (var (level, stars, gold, prop, count) in new[] { (3, 1, 22, 2, 1), (5, 3, 55, 6, 1), (7, 2, 50, 1, 2), (4, 0, 10, 0, 0) })
        {
            int money = PlayerData.Instance.Money, props = PlayerData.Instance.GetPropCount(prop);
            var panel = Pass(level, stars);
            Assert.Equal(gold.ToString(), TextOf("Gold_NumText"));
            Assert.Equal(money + gold, PlayerData.Instance.Money);
            Assert.Equal(PlayerData.Instance.Money.ToString(), TextOf("AllGold"));
            Assert.Equal($"第{level}关", TextOf("LeveNum"));
            Assert.Equal(Enumerable.Range(0, 3).Select(i => i < stars), panel.star.Select(s => s.activeSelf));
            Assert.Equal(prop != 0, Find("DaoJu") != null);
            if (prop != 0) Assert.Equal((props + count, count.ToString()), (PlayerData.Instance.GetPropCount(prop), TextOf("Prop_Num")));
        }
        // A level listing two prop rewards gives both.
        var row = ExcelDataManager.Instance.mLevelDataSerialize.DicLevelDatas[4];
        (row.RewardsPropsID, row.RewardsID, row.RewardsPropsNum) = (new List<int> { 1, 2 }, new List<int> { 1, 2 }, new List<int> { 1, 2 });
        int erasers = PlayerData.Instance.GetPropCount(1), ladders = PlayerData.Instance.GetPropCount(2);
        Pass(4, 0);
        Assert.Equal((erasers + 1, ladders + 2), (PlayerData.Instance.GetPropCount(1), PlayerData.Instance.GetPropCount(2)));
        // A level with a fixed award pays it, with all three stars.
        int before = PlayerData.Instance.Money;
        var award = Pass(6, 0);
        Assert.Equal("100", TextOf("Gold_NumText"));
        Assert.All(award.star, s => Assert.True(s.activeSelf));
        Assert.Equal(before + 100, PlayerData.Instance.Money);
        Assert.Equal(PlayerData.Instance.Money.ToString(), TextOf("AllGold"));
    }

    [Fact]
    public void FromThePassRewardTheNextLevelIsBuiltAndExitReturnsToTheMainMenu()
    {
        EnterLevel();
        Land(Layers[Layers.Count].mPlatform);
        // Three stars on level 1: 10 + 10 × 1 × 3 gold and its eraser.
        Assert.Equal("40", TextOf("Gold_NumText"));
        Assert.Equal(40, PlayerData.Instance.Money);
        Assert.Equal("40", TextOf("TextMoney"));
        Assert.Equal(1, PlayerData.Instance.GetPropCount(1));
        var gm = GenrateWindowManager.Instance;
        var old = Layers[1].mPlatform;
        Click("BtnNextLevel");
        Assert.False(Screen<PassRewardPanel>(UIType.PassReward).isActiveAndEnabled);
        Assert.Equal(2, gm.CurLevel);
        Assert.Equal("第2关", TextOf("TextLevel"));
        Assert.False(old);
        Assert.Equal("找出圆形", Layers[1].mPlatform.transform.parent.Find("yuyindi/Des").GetComponent<TextMesh>().text);
        Assert.True(gm.BEffect);
        Assert.Equal(3, gm.CurStars);
        Land(Layers[Layers.Count].mPlatform);
        Assert.Equal(3, PlayerData.Instance.CurLevelID);
        Click("ExitBtn");
        PlayerLoop.Wait(2);
        Assert.Equal(UIType.MainUI, UIMgr.Instance.CurOneUI.mUiType);
        Assert.False(Screen<GameViewUI>(UIType.GameViewUI).isActiveAndEnabled);
        Assert.Equal(new[] { "2", "3", "4" }, Find("MainUI(Clone)").transform.Cast<Transform>().Where(t => t.name == "TextsLevel").Select(t => t.GetComponent<Text>().text));
    }

    [Fact]
    public void ALevelIsLockedWhenMissingEmptyOrInAChapterNotBought()
    {
        EnterMainMenu();
        Assert.False(GenrateWindowManager.IsLockLevel(1));
        foreach (var level in new[] { 14, 13 })
        {
            UIMgr.Instance.ShowToast("");
            Assert.True(GenrateWindowManager.IsLockLevel(level));
            Assert.Equal("当前关卡尚未开放，后续更精彩，敬请期待！", TextOf("TextToast"));
        }
        // Chapter 2 waits for its purchase (lock 1): the buy panel opens until it is bought.
        Assert.True(GenrateWindowManager.IsLockLevel(7));
        Assert.NotNull(Find("BuyProductPanel"));
        PlayerData.Instance.SetLockID(1);
        Assert.False(GenrateWindowManager.IsLockLevel(7));
    }

    [Fact]
    public void PauseSwitchesSoundRestartsTheLevelAndLeavesToTheMainMenu()
    {
        EnterLevel();
        var manager = GenrateWindowManager.Instance;
        Assert.Equal(UIType.GameViewUI, UIMgr.Instance.CurOneUI.mUiType);
        var tower = Get<List<GameObject>>(manager, "ListQuestion");
        Assert.NotEmpty(tower);

        Click("BtnSetup");
        var pause = Screen<PausePanel>(UIType.PausePanel);
        Assert.True(pause.isActiveAndEnabled);
        Assert.False(pause.YinYueIsOn);
        Click("YinYue_Btn");
        Assert.Equal(1, PlayerPrefs.GetInt("AudioYinYue"));
        Assert.Equal(0, AudioManager.Instance.AudioSources[0].volume);
        Assert.Equal(pause.Guan_Y, pause.YinYue.sprite);
        Click("YinXiao_Btn");
        Assert.Equal(1, PlayerPrefs.GetInt("AudioYinXiao"));
        Assert.Equal(0, AudioManager.Instance.AudioSources[1].volume);
        Click("YinXiao_Btn");
        Assert.Equal(0, PlayerPrefs.GetInt("AudioYinXiao"));
        Assert.Equal(1, AudioManager.Instance.AudioSources[1].volume);

        var first = tower[0];
        var player = CharacterController2D.Instance.transform;
        var start = player.position;
        player.position += Vector3.up * 9;
        manager.SubtractStar();
        Click("ResetBtn");
        Assert.False(pause.gameObject.activeSelf);
        Assert.True(first == null);
        Assert.NotEmpty(tower);
        Assert.Equal(3, manager.CurStars);
        Assert.Equal(start, player.position);

        Click("BtnSetup");
        Assert.True(pause.YinYueIsOn);
        Click("ExitBtn");
        PlayerLoop.Wait(3);
        Assert.False(pause.gameObject.activeSelf);
        Assert.Equal(UIType.MainUI, UIMgr.Instance.CurOneUI.mUiType);
    }
}
