// Scene data of 01.Game1 .. 08.Game8: the playing field with the eight momos, the enemies, the item bar and the
// windows. Positions are canvas units, (0, 0) the middle of a 1080 x 1920 screen; the momos walk in the middle,
// the item bar is at the bottom, and the corners are empty space (touching there collects gold).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly string[] momoNames = { "Haha", "Mimi", "Kaka", "Huhu", "Nana", "Bibi", "Baba", "Kiki" };

    static void Game(Build b)
    {
        b.Sounds();
        foreach (string f in new[] { "GO_Momo_Exp", "Txt_Momo_Exp", "GO_StunEffect", "GO_Teleffect", "GO_AttackEffect", "GO_Img_Momo", "GO_Lock2", "Txt_Name" })
            b.lengths[f] = 8;
        b.lengths["Btn_VC"] = b.lengths["GO_Lock"] = 12;
        b.lengths["GO_MomoIllur"] = 24;
        b.lengths["GO_Grade"] = b.lengths["GO_Beam"] = 3;
        b.lengths["GO_EnemyItemIcon"] = 5;
        foreach (string f in new[] { "Txt_InAppTitle", "Txt_InAppExplation", "Txt_InAppCash" }) b.lengths[f] = 2;

        // The touch panel under everything: pointer down / up call GameController.OnTouching.
        GameObject touch = b.Obj("Panel_Touch", null, 0, 0, 1080, 1920);
        GameObject game = b.Obj("Game");
        GameController gc = game.AddComponent<GameController>();
        EventTrigger panel = touch.AddComponent<EventTrigger>();
        panel.pointerDown = () => gc.OnTouching(true);
        panel.pointerUp = () => gc.OnTouching(false);
        gc.Img_Background = touch.AddComponent<Image>();
        // The top bar: the level with its exp bar (0 - 100), and the money, the one text the store and build window update too.
        gc.GO_Level = b.Obj("GO_Level", game);
        gc.Txt_Level = b.Obj("Txt_Level", gc.GO_Level).AddComponent<Text>();
        gc.Sli_Exp = b.Obj("Sli_Exp", gc.GO_Level).AddComponent<Slider>();
        gc.Sli_Exp.maxValue = 100;
        gc.GO_Money = b.Obj("GO_Money", game);
        b.shared["Txt_Money"] = b.Obj("Txt_Money", gc.GO_Money);
        // The building income popup with its text.
        gc.GO_BuildingMoney = b.Obj("GO_BuildingMoney", game);
        gc.GO_BuildingMoney.AddComponent<Image>();
        gc.Txt_BuildingMoney = b.Obj("Txt_BuildingMoney", gc.GO_BuildingMoney).AddComponent<Text>();

        // The momos: Character on GO_Momo[i], its image (Animator, collider), attack form, slime and effects.
        GameObject field = b.Obj("Panel_Momo");
        GameObject[] momo = new GameObject[8], image = new GameObject[8], attack = new GameObject[8], slime = new GameObject[8];
        GameObject[] shadow = new GameObject[8], slimeShadow = new GameObject[8], changeAttack = new GameObject[8], changeMomo = new GameObject[8];
        GameObject[][] gold = new GameObject[8][];
        for (int i = 0; i < 8; i++)
        {
            int k = i;
            momo[i] = b.Obj(momoNames[i], field, -230 + 150 * (i % 4), -150 + 200 * (i / 4));
            momo[i].AddComponent<Canvas>();
            image[i] = b.Obj("Image_" + momoNames[i], momo[i], 0, 0, 100, 100);
            image[i].AddComponent<Image>();
            b.Collider(image[i]);
            image[i].AddComponent<Animator>();
            image[i].AddComponent<MomoBaseAni>();
            // The momo's actions end in MomoBaseAni.PlayIdle (Hi, Jump, Smile, Run, Joy, Down, Song, Spin, Fly, Dance, Health).
            foreach (int action in new[] { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 15 }) b.Clip(image[i], "state=" + action, 2f, "PlayIdle");
            shadow[i] = b.Obj("Shadow_" + momoNames[i], momo[i]);
            attack[i] = b.Obj("Image_" + momoNames[i] + "_Attack", momo[i], 0, 0, 80, 80);
            attack[i].AddComponent<Image>();
            b.Collider(attack[i], true);
            attack[i].AddComponent<CheckAttack>();
            slime[i] = b.Obj("Slime_" + momoNames[i], momo[i], 0, 0, 80, 80);
            slime[i].AddComponent<Image>();
            b.Clip(slime[i], "state=1", 1f, "PlaySlimeJump");
            Slime s = slime[i].AddComponent<Slime>();
            s.GO_Slime = slime[i];
            s.Tr_Slime = momo[i].transform;
            slime[i].SetActive(false);
            slimeShadow[i] = b.Obj("SlimeShadow_" + momoNames[i], momo[i]);
            slimeShadow[i].SetActive(false);
            // Effects that animate the change of form, then hide.
            changeAttack[i] = b.Obj("ChangeAttack_" + momoNames[i], momo[i]);
            b.Clip(changeAttack[i], "enable", 0.5f, () => { image[k].SetActive(false); attack[k].transform.localPosition = Vector3.zero; attack[k].transform.eulerAngles = Vector3.zero; attack[k].SetActive(true); changeAttack[k].SetActive(false); });
            changeAttack[i].SetActive(false);
            changeMomo[i] = b.Obj("ChangeMomo_" + momoNames[i], momo[i]);
            changeMomo[i].SetActive(false);
            GameObject effect = b.Obj("AttackEffect_" + momoNames[i], attack[i]);
            effect.SetActive(false);
            gc.GO_AttackEffect = gc.GO_AttackEffect ?? new GameObject[8];
            gc.GO_AttackEffect[i] = effect;
            b.Clip(changeMomo[i], "enable", 0.5f, () => { attack[k].SetActive(false); image[k].SetActive(true); changeMomo[k].SetActive(false); });
            Character c = momo[i].AddComponent<Character>();
            image[i].GetComponent<MomoBaseAni>().C_Info = c;
            c.GO_Momo = image[i];
            c.GO_TransAdult = b.Obj("TransAdult_" + momoNames[i], momo[i]);
            b.Clip(c.GO_TransAdult, "enable", 1f, () => { slime[k].SetActive(false); slimeShadow[k].SetActive(false); image[k].SetActive(true); shadow[k].SetActive(true); momo[k].GetComponent<Character>().PlayIdle(); momo[k].GetComponent<Character>().GO_TransAdult.SetActive(false); });
            c.GO_TransSlime = b.Obj("TransSlime_" + momoNames[i], momo[i]);
            b.Clip(c.GO_TransSlime, "enable", 1f, () => { image[k].SetActive(false); shadow[k].SetActive(false); slime[k].SetActive(true); slimeShadow[k].SetActive(true); momo[k].GetComponent<Character>().GO_TransSlime.SetActive(false); });
            c.GO_TransAdult.SetActive(false);
            c.GO_TransSlime.SetActive(false);
            gold[i] = Enumerable.Range(1, 5).Select(n => b.Obj("Gold" + (k + 1) + "_" + n, field)).ToArray();
            foreach (GameObject g in gold[i]) g.AddComponent<Image>();
            GameObject exp = b.Obj("Exp_" + momoNames[i], momo[i]);
            b.Clip(exp, "enable", 1f, () => gc.CallbackExp(k));
            gc.GO_Momo_Exp = gc.GO_Momo_Exp ?? new GameObject[8];
            gc.GO_Momo_Exp[i] = exp;
            gc.Txt_Momo_Exp = gc.Txt_Momo_Exp ?? new Text[8];
            gc.Txt_Momo_Exp[i] = b.Obj("Txt_Exp", exp).AddComponent<Text>();
        }
        b.shared["GO_Momo"] = momo;
        b.shared["C_Momo"] = momo;
        b.shared["GO_Char"] = momo;
        b.shared["GO_Momo_Image"] = image;
        b.shared["GO_Momo_Shadow"] = shadow;
        b.shared["GO_Momo_Attack"] = attack;
        b.shared["GO_Momo_ChangeAttack"] = changeAttack;
        b.shared["GO_Momo_ChangeMomo"] = changeMomo;
        b.shared["GameController.GO_Slime"] = b.shared["InfoController.GO_Slime"] = slime;
        b.shared["GO_Slime_Shadow"] = slimeShadow;
        for (int i = 0; i < 8; i++) b.shared["GO_Gold" + (i + 1)] = gold[i];

        // The enemies: UFOs (types 0, 2, 4) and thieves (1, 3), tagged Enemy01..05; their clips start them.
        GameObject[] enemy = new GameObject[5];
        for (int k = 0; k < 5; k++)
        {
            enemy[k] = b.Obj("Enemy0" + (k + 1), field, 0, 900, 150, 150);
            enemy[k].tag = "Enemy0" + (k + 1);
            enemy[k].AddComponent<Image>();
            b.Collider(enemy[k]);
            enemy[k].AddComponent<Enemy>();
            b.Clip(enemy[k], "enable", 1f, k % 2 == 0 ? "CallbackUFO" : "CallbackThief");
            if (k % 2 == 1) b.Clip(enemy[k], "state=1", 0.5f, "PlayThiefSound");
        }
        GameObject[] qenemy = new GameObject[3];
        for (int k = 0; k < 3; k++)
        {
            qenemy[k] = b.Obj("Image_QEnemy0" + (k + 1), field, 0, 720, 150, 150);
            qenemy[k].AddComponent<Image>();
            b.Collider(qenemy[k]);
            qenemy[k].AddComponent<Animator>();
            qenemy[k].AddComponent<QEnemy>();
            if (k < 2)
            {
                b.Clip(qenemy[k], "state=1", 1f, "AttackDamage");
                b.Clip(qenemy[k], "state=1", 1.5f, "EscapeEnemy");
            }
            if (k == 0) b.Clip(qenemy[k], "state=2", 1f, "HideEnemy");
        }
        b.shared["GO_Enemy"] = enemy;
        b.shared["Enemies"] = enemy;
        b.shared["GO_QEnemy"] = qenemy;
        b.shared["GO_QuestEnemy"] = qenemy;
        b.shared["QEnemies"] = qenemy;
        // A won battle's "XP +n" rises where the enemy fell: the text sits in GO_Enemy_Exp.
        gc.GO_Enemy_Exp = b.Obj("GO_Enemy_Exp", field);
        gc.Txt_Enemy_Exp = b.Obj("Txt_Enemy_Exp", gc.GO_Enemy_Exp).AddComponent<Text>();

        // Battle effects: each carries BattleEffect; their clips end in its Hide* / Post* events.
        GameObject hit = Effect(b, field, "GO_HitEffect", "HideHit");
        GameObject explosion = Effect(b, field, "GO_ExplosionEffect", "PostExplosion", "HideExplosion");
        GameObject qexplosion = Effect(b, field, "GO_ExplosionQEffect", "PostQExplosion", "HideQExplosion");
        GameObject ghostLeft = Effect(b, field, "GO_GhostEffectLeft", "CallbackHideGhostLeft");
        GameObject ghostRight = Effect(b, field, "GO_GhostEffectRight", "CallbackHideGhostRight");
        b.shared["GO_HitEffect"] = b.shared["GO_Hit"] = hit;
        b.shared["GO_ExplosionEffect"] = b.shared["GO_Explosion"] = explosion;
        b.shared["GO_ExplosionQEffect"] = b.shared["GO_QExplosion"] = qexplosion;
        b.shared["GO_GhostEffectLeft"] = b.shared["GO_GhostLeft"] = ghostLeft;
        b.shared["GO_GhostEffectRight"] = b.shared["GO_GhostRight"] = ghostRight;

        // Game effects: GameEffect on each, its clip ends in the effect's *Hide event.
        b.shared["GO_LevelUp"] = b.shared["GO_LevelUpEffect"] = GameEffect(b, "LevelUpEffect", "LevelUpHide");
        b.shared["GO_EMP"] = GameEffect(b, "EMP", "EMPHide");
        // The gold box (background grade 2+): its image, the gold bar that rises from it, its two stars (GO_BoxEffect1/2).
        gc.GO_MomoBox = b.Obj("GO_MomoBox", game, 400, 300);
        gc.Img_MomoBox = gc.GO_MomoBox.AddComponent<Image>();
        foreach (string f in new[] { "GO_GoldbarEffect", "GO_Goldbar1", "GO_Goldbar2" }) b.shared[f] = b.Obj(f, gc.GO_MomoBox).AddComponent<Image>().gameObject;
        b.shared["GO_MomoBoxStar1"] = b.shared["GO_BoxEffect1"] = GameEffect(b, "MomoBoxStar1", "MomoBoxStar1Hide", gc.GO_MomoBox);
        b.shared["GO_MomoBoxStar2"] = b.shared["GO_BoxEffect2"] = GameEffect(b, "MomoBoxStar2", "MomoBoxStar2Hide", gc.GO_MomoBox);
        b.shared["GameEffect.GO_Upgrade"] = GameEffect(b, "UpgradeEffect", "UpgradeHide");

        // The quest panel: its clip ends in GameController.CallbackQuestStart.
        GameObject quest = b.Obj("GO_Quest", game, 0, 500);
        quest.AddComponent<Image>();
        b.Clip(quest, "enable", 1f, () => gc.CallbackQuestStart());
        gc.GO_Quest = quest;
        gc.Img_Quest = b.Obj("Img_Quest", quest).AddComponent<Image>();
        gc.Sli_Quest = b.Obj("Sli_Quest", quest).AddComponent<Slider>();
        // A voice command's "XP +n" in its panel.
        gc.GO_VoiceExp = b.Obj("GO_VoiceExp", game);
        gc.GO_VoiceExp.AddComponent<Image>();
        gc.Txt_VoiceExp = b.Obj("Txt_VoiceExp", gc.GO_VoiceExp).AddComponent<Text>();

        // The item bar: three icons with DragDrop, their event triggers as in the scene.
        GameObject bar = b.Obj("ItemBackground", null, 0, -800, 600, 200);
        bar.AddComponent<Image>();
        for (int n = 1; n <= 3; n++)
        {
            GameObject item = b.Obj("Image_Item" + n, bar, -150 + 150 * (n - 1), 0, 120, 120);
            item.AddComponent<Image>();
            DragDrop drag = item.AddComponent<DragDrop>();
            drag.GO_ItemBackground = bar;
            EventTrigger t = item.AddComponent<EventTrigger>();
            t.pointerDown = drag.OnPointerDown;
            t.pointerUp = drag.OnPointerUp;
            t.beginDrag = () => drag.OnDragBegin(null);
            t.drag = () => drag.OnDrag(null);
            b.shared["GO_Item" + n] = item;
            b.shared["Txt_ItemNum" + n] = b.Obj("Txt_ItemNum" + n, item);
        }

        // The windows: each controller on its window object, inactive until opened.
        StatusController status = b.Window<StatusController>("StatusWindow");
        ByeController bye = b.Window<ByeController>("ByeWindow");
        AdultController adult = b.Window<AdultController>("AdultWindow");
        BuildController build = b.Window<BuildController>("BuildWindow");
        BuyController buy = b.Window<BuyController>("BuyWindow");
        b.shared["GO_StausWindow"] = status.gameObject;
        // The status window's sick / hungry marks, each with its word, hidden until the momo is so.
        foreach (string mark in new[] { "Sick", "Hungry" })
        {
            GameObject go = b.Obj("GO_" + mark, status.gameObject);
            go.SetActive(false);
            b.shared["StatusController.GO_" + mark] = go;
            b.shared["StatusController.Txt_" + mark] = b.Obj("Txt_" + mark, go);
        }
        b.shared["GO_WindowBye"] = bye.gameObject;
        // The adult window hides the bye and status windows' panels (its GO_ByePanel, GO_StorePanel).
        b.shared["ByeController.GO_Panel"] = b.shared["AdultController.GO_ByePanel"] = b.Obj("GO_Panel", bye.gameObject);
        b.shared["StatusController.GO_Panel"] = b.shared["AdultController.GO_StorePanel"] = b.Obj("GO_Panel", status.gameObject);
        b.shared["GO_AdultWindow"] = adult.gameObject;
        b.shared["GO_WindowStatus"] = status.gameObject;
        b.shared["GO_WindowBuy"] = buy.gameObject;
        b.shared["GO_BuildWindow"] = build.gameObject;
        // The build window's tabs: the nine buildings on GO_Property (hidden until its tab), the eight backgrounds on GO_Background.
        GameObject property = b.Obj("GO_Property", build.gameObject), backgrounds = b.Obj("GO_Background", build.gameObject);
        b.shared["BuildController.GO_Property"] = property;
        b.shared["BuildController.GO_Background"] = backgrounds;
        foreach (string f in new[] { "Btn_Property", "GO_PropertyOff", "GO_PropertyLock" })
            b.shared["BuildController." + f] = Enumerable.Range(1, 9).Select(n => b.Obj(f + n, property)).ToArray();
        for (int n = 1; n <= 9; n++) b.shared["BuildController.Txt_Build" + n] = b.Obj("Txt_Build" + n, property);
        foreach (string f in new[] { "GO_BackgroundOff", "GO_BackgroundLock", "Txt_Name", "Txt_Grade", "GO_Upgrade", "GO_Max" })
            b.shared["BuildController." + f] = Enumerable.Range(1, 8).Select(n => b.Obj(f + n, backgrounds)).ToArray();
        b.shared["BuildController.Txt_Price"] = ((GameObject[])b.shared["BuildController.GO_Upgrade"]).Select(u => b.Obj("Txt_Price", u)).ToArray();
        b.shared["BuildController.GO_UpgradeEffect"] = Enumerable.Range(1, 8).Select(n => UpgradeEffect(b, backgrounds, "GO_UpgradeEffect" + n)).ToArray();
        // The store's tabs: the foods on GO_Food; the medkit, charm and shoes on GO_Item (hidden until its tab).
        StoreController store = b.Window<StoreController>("StoreWindow");
        b.shared["GO_StoreWindow"] = store.gameObject;
        GameObject foods = b.Obj("GO_Food", store.gameObject), items = b.Obj("GO_Item", store.gameObject);
        b.shared["StoreController.GO_Food"] = foods;
        b.shared["StoreController.GO_Item"] = items;
        foreach (string n in new[] { "11", "12", "13", "21", "22", "23", "31", "32", "33" })
        {
            // A food and its price; the dearer ones locked until the level allows.
            GameObject food = b.Obj("Food" + n, foods);
            b.shared["StoreController.Txt_Food" + n] = b.Obj("Txt_Food" + n, food);
            if (n[1] != '1') foreach (string f in new[] { "Btn_Food", "FoodOff", "FoodLock", "FoodGold" }) b.shared["StoreController." + f + n] = b.Obj(f + n, food);
            b.Button("StoreController.OnClickFood" + n, n[1] == '1' ? food : (GameObject)b.shared["StoreController.Btn_Food" + n]);
        }
        foreach (string k in new[] { "Medkit", "Charm", "Shoes" })
        {
            // Its title and explanation; the charm's and shoes' grade and picture, their price hidden while locked.
            GameObject tab = b.Obj("GO_" + k, items), price = tab;
            b.shared["StoreController.GO_" + k] = tab;
            b.Button("StoreController.OnClick" + k, tab);
            foreach (string f in new[] { "Title", "Explain" }) b.shared["StoreController.Txt_" + k + f] = b.Obj("Txt_" + k + f, tab);
            if (k != "Medkit")
            {
                b.shared["StoreController.Img_" + k] = b.Obj("Img_" + k, tab);
                b.shared["StoreController.Txt_" + k + "Grade"] = b.Obj("Txt_" + k + "Grade", tab);
                b.shared["StoreController.GO_" + k + "Price"] = price = b.Obj("GO_" + k + "Price", tab);
            }
            b.shared["StoreController.Txt_" + k] = b.Obj("Txt_" + k, price);
        }
        b.shared["StoreController.GO_UpgradeEffect"] = new[] { UpgradeEffect(b, items, "GO_UpgradeEffect1"), UpgradeEffect(b, items, "GO_UpgradeEffect2") };
        VCController vc = b.Window<VCController>("VCWindow");
        b.shared["GO_VCWindow"] = vc.gameObject;
        AlbumController album = b.Window<AlbumController>("AlbumWindow");
        b.shared["GO_AlbumWindow"] = album.gameObject;
        // The album's pages, one a momo, its name on it.
        foreach (string n in momoNames)
        {
            GameObject page = b.Obj("GO_" + n, album.gameObject);
            b.shared["AlbumController.GO_" + n] = page;
            b.shared["AlbumController.Txt_" + n] = b.Obj("Txt_" + n, page);
        }
        InfoController infoWindow = b.Window<InfoController>("InfoWindow");
        GameObject info = infoWindow.gameObject;
        b.shared["GO_InfoWindow"] = info;
        // Its two faces: a message (GO_Info) and the next chapter's conditions (GO_Next), each with a text and a check.
        GameObject message = b.Obj("GO_Info", info), next = b.Obj("GO_Next", info);
        b.shared["InfoController.GO_Info"] = message;
        b.shared["InfoController.Txt_Info"] = b.Obj("Txt_Info", message);
        b.shared["InfoController.GO_Next"] = next;
        for (int n = 1; n <= 4; n++)
        {
            GameObject row = n == 1 ? next : b.Obj("GO_Condition" + n, next);
            b.shared["InfoController.GO_Condition" + n] = row;
            b.shared["InfoController.Txt_Condition" + n] = b.Obj("Txt_Condition" + n, row);
            b.shared["InfoController.GO_C" + n] = b.Obj("GO_C" + n, row);
        }
        foreach (string f in new[] { "Txt_Next", "GO_BtnNext", "GO_BtnCancel", "GO_BtnClose" }) b.shared["InfoController." + f] = b.Obj(f, next);
        TravelController travel = b.Window<TravelController>("TravelWindow");
        b.shared["GO_TravelWindow"] = travel.gameObject;
        b.shared["GO_InAppWindow"] = b.Window<InAppController>("InAppWindow").gameObject;
        // The restore button (Apple only) carries its text.
        GameObject restore = b.Obj("GO_Restore", (GameObject)b.shared["GO_InAppWindow"]);
        b.shared["InAppController.GO_Restore"] = restore;
        b.shared["InAppController.Txt_Restore"] = b.Obj("Txt_Restore", restore);
        GameObject rstore = b.Window<RStoreController>("RStoreWindow").gameObject;
        b.shared["GO_RStoreWindow"] = rstore;
        // The roaming store's slimes: each with its button, "off" cover and price (its text in it); slimes 3-8
        // wait hidden until their momo has come (SetSlimes shows them).
        for (int n = 1; n <= 8; n++)
        {
            GameObject slimeN = n < 3 ? rstore : b.Obj("GO_Slime" + n, rstore);
            if (n >= 3) { b.shared["RStoreController.GO_Slime" + n] = slimeN; slimeN.SetActive(false); }
            GameObject btn = b.Obj("Btn_Slime" + n, slimeN), price = b.Obj("GO_Price" + n, slimeN);
            b.shared["RStoreController.Btn_Slime" + n] = btn;
            b.shared["RStoreController.GO_SlimeOff" + n] = b.Obj("GO_SlimeOff" + n, slimeN);
            b.shared["RStoreController.GO_Price" + n] = price;
            b.shared["RStoreController.Txt_Price" + n] = b.Obj("Txt_Price" + n, price);
            b.Button("RStoreController.OnClickSlime" + n, btn);
        }
        b.shared["GO_SettingWindow"] = Settings(b).gameObject;
        b.shared["GO_TipWindow"] = b.Window<TipController>("TipWindow").gameObject;
        // The fade over everything that the next chapter and the travel darken before a scene loads: one object.
        GameObject fade = b.Obj("GO_LoadPanel", null, 0, 0, 1080, 1920);
        fade.AddComponent<Image>();
        b.shared["GO_LoadPanel"] = fade;
        b.Wire();
        // The buttons that the scripts hide or disable, or that sit in a tab or part of a window.
        b.Button("GameController.OnClickInApp", gc.GO_InAppButton);
        b.Button("GameController.OnClickRStore", gc.GO_RStore);
        b.Button("GameController.OnClickNext", gc.GO_Next);
        b.Button("GameController.OnClickTravel", gc.GO_Travel);
        b.Button("GameController.OnClickAttack", qenemy);
        for (int n = 1; n <= 12; n++) b.Button("GameController.OnClickVCButton " + n, vc.Btn_VC[n - 1].gameObject);
        for (int n = 1; n <= 9; n++) b.Button("BuildController.OnClickBuilding" + n, build.Btn_Property[n - 1].gameObject);
        for (int n = 1; n <= 8; n++) b.Button("BuildController.OnClickUpgrade" + n, build.GO_Upgrade[n - 1]);
        b.Button("TravelController.OnClickBackground7", travel.GO_Ep1Button);
        b.Button("TravelController.OnClickBackground8", travel.GO_Ep2Button);
        b.Button("StatusController.OnClickBye", status.GO_Bye);
        b.Button("AdultController.OnClickClose", adult.GO_ButtonClose);
        b.Button("InfoController.OnClickNext", infoWindow.GO_BtnNext);
        b.Button("InfoController.OnClickClose", infoWindow.GO_Info, infoWindow.GO_BtnCancel, infoWindow.GO_BtnClose);
        // The status window: its gauges run to 100; the momo pictures wait hidden.
        status.Sli_Chak.maxValue = status.Sli_Hungry.maxValue = 100;
        foreach (GameObject img in status.GO_Img_Momo) img.SetActive(false);
        // InfoController is called while its window is closed (messages, level up, next chapter): the window is
        // active at load, so it wakes, and GameController.Start hides it.
        info.SetActive(true);
        property.SetActive(false);
        items.SetActive(false);
        gc.Sli_MoneyGauge.maxValue = 420;
        gc.Sli_Quest.maxValue = 10;
        for (int i = 0; i < 8; i++) gc.GO_Momo_Exp[i].SetActive(false);
        // A UFO's beams shine only while it captures.
        foreach (GameObject e in enemy) foreach (GameObject beam in e.GetComponent<Enemy>().GO_Beam) beam.SetActive(false);
    }

    static GameObject Effect(Build b, GameObject parent, string name, params string[] events)
    {
        GameObject go = b.Obj(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<BattleEffect>();
        foreach (string e in events) b.Clip(go, "enable", 0.5f, e);
        go.SetActive(false);
        return go;
    }

    // An upgrade's effect in a window that pauses the game: shown when bought, its GameEffect hides it when the
    // clip (on unscaled time) ends (UpgradeHide).
    static GameObject UpgradeEffect(Build b, GameObject parent, string name)
    {
        GameObject go = b.Obj(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<GameEffect>().GO_Upgrade = go;
        b.Clip(go, "enable", 1f, "UpgradeHide").updateMode = AnimatorUpdateMode.UnscaledTime;
        go.SetActive(false);
        return go;
    }

    static GameObject GameEffect(Build b, string name, string hide, GameObject parent = null)
    {
        GameObject go = b.Obj(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<GameEffect>();
        b.Clip(go, "enable", 1f, hide);
        go.SetActive(false);
        return go;
    }
}
