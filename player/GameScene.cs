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

    static void Game(Build b, int stage)
    {
        SoundsController sounds = b.Sounds();
        foreach (string f in new[] { "GO_Momo_Exp", "Txt_Momo_Exp", "GO_StunEffect", "GO_Teleffect", "GO_AttackEffect", "GO_Img_Momo", "GO_Lock2", "Txt_Name", "GO_BackgroundOff", "GO_BackgroundLock", "GO_Upgrade", "GO_UpgradeEffect", "Txt_Grade", "Txt_Price", "GO_Max" })
            b.lengths[f] = 8;
        foreach (string f in new[] { "Btn_Property", "GO_PropertyOff", "GO_PropertyLock" }) b.lengths[f] = 9;
        b.lengths["Btn_VC"] = b.lengths["GO_Lock"] = 12;
        b.lengths["GO_MomoIllur"] = 24;
        b.lengths["GO_Grade"] = b.lengths["GO_Beam"] = 3;
        b.lengths["GO_EnemyItemIcon"] = 5;
        b.lengths["StoreController.GO_UpgradeEffect"] = 2;
        foreach (string f in new[] { "Txt_InAppTitle", "Txt_InAppExplation", "Txt_InAppCash" }) b.lengths[f] = 2;

        // The touch panel under everything: pointer down / up call GameController.OnTouching.
        GameObject touch = b.Obj("Panel_Touch", null, 0, 0, 1080, 1920);
        GameObject game = b.Obj("Game");
        GameController gc = game.AddComponent<GameController>();
        EventTrigger panel = touch.AddComponent<EventTrigger>();
        panel.pointerDown = () => gc.OnTouching(true);
        panel.pointerUp = () => gc.OnTouching(false);
        gc.Img_Background = touch.AddComponent<Image>();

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
        b.shared["GO_MomoBoxStar1"] = GameEffect(b, "MomoBoxStar1", "MomoBoxStar1Hide");
        b.shared["GO_MomoBoxStar2"] = GameEffect(b, "MomoBoxStar2", "MomoBoxStar2Hide");
        b.shared["GameEffect.GO_Upgrade"] = GameEffect(b, "UpgradeEffect", "UpgradeHide");

        // The quest panel: its clip ends in GameController.CallbackQuestStart.
        GameObject quest = b.Obj("GO_Quest", game, 0, 500);
        quest.AddComponent<Image>();
        b.Clip(quest, "enable", 1f, () => gc.CallbackQuestStart());
        gc.GO_Quest = quest;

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
        }

        // The windows: each controller on its window object, inactive until opened.
        StatusController status = b.Window<StatusController>("StatusWindow");
        ByeController bye = b.Window<ByeController>("ByeWindow");
        AdultController adult = b.Window<AdultController>("AdultWindow");
        BuildController build = b.Window<BuildController>("BuildWindow");
        BuyController buy = b.Window<BuyController>("BuyWindow");
        b.shared["GO_StausWindow"] = status.gameObject;
        b.shared["GO_WindowBye"] = bye.gameObject;
        b.shared["GO_AdultWindow"] = adult.gameObject;
        b.shared["GO_WindowStatus"] = status.gameObject;
        b.shared["GO_WindowBuy"] = buy.gameObject;
        b.shared["GO_BuildWindow"] = build.gameObject;
        b.shared["GO_StoreWindow"] = b.Window<StoreController>("StoreWindow").gameObject;
        b.shared["GO_VCWindow"] = b.Window<VCController>("VCWindow").gameObject;
        b.shared["GO_AlbumWindow"] = b.Window<AlbumController>("AlbumWindow").gameObject;
        b.shared["GO_InfoWindow"] = b.Window<InfoController>("InfoWindow").gameObject;
        b.shared["GO_TravelWindow"] = b.Window<TravelController>("TravelWindow").gameObject;
        b.shared["GO_InAppWindow"] = b.Window<InAppController>("InAppWindow").gameObject;
        b.shared["GO_RStoreWindow"] = b.Window<RStoreController>("RStoreWindow").gameObject;
        b.shared["GO_SettingWindow"] = Settings(b).gameObject;
        b.shared["GO_TipWindow"] = b.Window<TipController>("TipWindow").gameObject;
        b.Wire();
        // The bye and adult windows sit in the status window's panel.
        adult.GO_ByePanel = bye.GO_Panel;
        adult.GO_StorePanel = status.GO_Panel;
        gc.Sli_MoneyGauge.maxValue = 420;
        gc.Sli_Quest.maxValue = 10;
        gc.Sli_Exp.maxValue = 1;
        for (int i = 0; i < 8; i++) gc.GO_Momo_Exp[i].SetActive(false);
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

    static GameObject GameEffect(Build b, string name, string hide)
    {
        GameObject go = b.Obj(name);
        go.AddComponent<Image>();
        go.AddComponent<GameEffect>();
        b.Clip(go, "enable", 1f, hide);
        go.SetActive(false);
        return go;
    }
}
