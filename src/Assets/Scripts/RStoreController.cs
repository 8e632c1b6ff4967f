/*
 * Shows a store popup for eight slime slots, each bought for a tenth of the player's money.
 * Enabling the object calls SetSlimes, which reveals slimes 3–8 according to Singleton flags. It
 * also marks a slot buyable only when its Character reports GetDisappeared, then caches money and
 * price. Each OnClickSlimeN deducts the cached price, saves the new total, re-initialises that
 * Character and notifies GameController. Closing by button or Escape shrinks and fades the window
 * on unscaled time. CallbackShowOff then restores the time scale, resumes looping sound and clears
 * the popup flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RStoreController : MonoBehaviour
{
	private Singleton S_Singleton;

	public SoundsController SC_Sounds;

	public GameController GC_Controller;

	public GameObject GO_Panel;

	public GameObject GO_Window;

	/// <summary>
	/// Eight Characters; index 0–7 corresponds to slot and button 1–8.
	/// </summary>
	public Character[] GO_Momo;

	public Button Btn_Slime1;

	public Button Btn_Slime2;

	public Button Btn_Slime3;

	public Button Btn_Slime4;

	public Button Btn_Slime5;

	public Button Btn_Slime6;

	public Button Btn_Slime7;

	public Button Btn_Slime8;

	/// <summary>
	/// Only slots 3–8 have these objects, and SetSlimes only turns them on, never off.
	/// </summary>
	public GameObject GO_Slime3;

	public GameObject GO_Slime4;

	public GameObject GO_Slime5;

	public GameObject GO_Slime6;

	public GameObject GO_Slime7;

	public GameObject GO_Slime8;

	/// <summary>
	/// Overlay shown when a slot cannot be bought; it always toggles opposite to the slot's price
	/// object and button.
	/// </summary>
	public GameObject GO_SlimeOff1;

	public GameObject GO_SlimeOff2;

	public GameObject GO_SlimeOff3;

	public GameObject GO_SlimeOff4;

	public GameObject GO_SlimeOff5;

	public GameObject GO_SlimeOff6;

	public GameObject GO_SlimeOff7;

	public GameObject GO_SlimeOff8;

	public GameObject GO_Price1;

	public GameObject GO_Price2;

	public GameObject GO_Price3;

	public GameObject GO_Price4;

	public GameObject GO_Price5;

	public GameObject GO_Price6;

	public GameObject GO_Price7;

	public GameObject GO_Price8;

	public Text Txt_Money;

	public Text Txt_Price1;

	public Text Txt_Price2;

	public Text Txt_Price3;

	public Text Txt_Price4;

	public Text Txt_Price5;

	public Text Txt_Price6;

	public Text Txt_Price7;

	public Text Txt_Price8;

	/// <summary>
	/// Copy of the Singleton's money taken in SetSlimes; purchases subtract from this copy and
	/// write it back through SaveMoney.
	/// </summary>
	private int iMoney;

	/// <summary>
	/// One price shared by all eight slots, set in SetSlimes and reused by every OnClickSlime until
	/// the next refresh.
	/// </summary>
	private int iPrice;

	private void Awake()
	{
		this.S_Singleton = Singleton.instance;
	}

	private void OnDestroy()
	{
		this.S_Singleton = null;
		this.SC_Sounds = null;
		this.GC_Controller = null;
		this.GO_Panel = null;
		this.GO_Window = null;
		for (int i = 0; i < 8; i++)
		{
			this.GO_Momo[i] = null;
		}
		this.Btn_Slime1 = null;
		this.Btn_Slime2 = null;
		this.Btn_Slime3 = null;
		this.Btn_Slime4 = null;
		this.Btn_Slime5 = null;
		this.Btn_Slime6 = null;
		this.Btn_Slime7 = null;
		this.Btn_Slime8 = null;
		this.GO_Slime3 = null;
		this.GO_Slime4 = null;
		this.GO_Slime5 = null;
		this.GO_Slime6 = null;
		this.GO_Slime7 = null;
		this.GO_Slime8 = null;
		this.GO_SlimeOff1 = null;
		this.GO_SlimeOff2 = null;
		this.GO_SlimeOff3 = null;
		this.GO_SlimeOff4 = null;
		this.GO_SlimeOff5 = null;
		this.GO_SlimeOff6 = null;
		this.GO_SlimeOff7 = null;
		this.GO_SlimeOff8 = null;
		this.GO_Price1 = null;
		this.GO_Price2 = null;
		this.GO_Price3 = null;
		this.GO_Price4 = null;
		this.GO_Price5 = null;
		this.GO_Price6 = null;
		this.GO_Price7 = null;
		this.GO_Price8 = null;
		this.Txt_Money = null;
		this.Txt_Price1 = null;
		this.Txt_Price2 = null;
		this.Txt_Price3 = null;
		this.Txt_Price4 = null;
		this.Txt_Price5 = null;
		this.Txt_Price6 = null;
		this.Txt_Price7 = null;
		this.Txt_Price8 = null;
	}

	private void OnEnable()
	{
		// Refreshing before the panel appears means each opening reflects current money and slime
		// state.
		this.SetSlimes();
		this.GO_Panel.SetActive(true);
	}

	private void OnDisable()
	{
		this.GO_Panel.SetActive(false);
	}

	private void Update()
	{
		// Escape only closes while the Singleton says this popup is showing, using the same
		// animation as OnClickClose.
		if ((bool)this.S_Singleton.GetShowRStorePopup() && Input.GetKeyDown(KeyCode.Escape))
		{
			this.SC_Sounds.PlayClick();
			// SetUpdate(true) runs the tween on unscaled time so it still plays when
			// Time.timeScale is 0; CallbackShowOff later sets the scale back to 1.
			this.GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
			// Both tweens take 0.4 s, and only the fade carries the completion callback that
			// finishes closing.
			this.GO_Window.GetComponent<Image>().DOFade(0f, 0.4f)
				.SetEase(Ease.Linear)
				.OnComplete(this.CallbackShowOff)
				.SetUpdate(true);
		}
	}

	public void SetSlimes()
	{
		// GetSlime(n) true reveals that slime's object; a false result leaves whatever state the
		// object already had.
		if (this.S_Singleton.GetSlime(3))
		{
			this.GO_Slime3.SetActive(true);
		}
		if (this.S_Singleton.GetSlime(4))
		{
			this.GO_Slime4.SetActive(true);
		}
		if (this.S_Singleton.GetSlime(5))
		{
			this.GO_Slime5.SetActive(true);
		}
		if (this.S_Singleton.GetSlime(6))
		{
			this.GO_Slime6.SetActive(true);
		}
		if (this.S_Singleton.GetSlime(7))
		{
			this.GO_Slime7.SetActive(true);
		}
		if (this.S_Singleton.GetSlime(8))
		{
			this.GO_Slime8.SetActive(true);
		}
		// A slot whose Character reports GetDisappeared is buyable, so its overlay hides, its
		// price shows and its Button component is enabled; otherwise all three are reversed. The
		// same pattern repeats for slots 2–8.
		if (this.GO_Momo[0].GetDisappeared())
		{
			this.GO_SlimeOff1.SetActive(false);
			this.GO_Price1.SetActive(true);
			this.Btn_Slime1.enabled = true;
		}
		else
		{
			this.GO_SlimeOff1.SetActive(true);
			this.GO_Price1.SetActive(false);
			this.Btn_Slime1.enabled = false;
		}
		if (this.GO_Momo[1].GetDisappeared())
		{
			this.GO_SlimeOff2.SetActive(false);
			this.GO_Price2.SetActive(true);
			this.Btn_Slime2.enabled = true;
		}
		else
		{
			this.GO_SlimeOff2.SetActive(true);
			this.GO_Price2.SetActive(false);
			this.Btn_Slime2.enabled = false;
		}
		if (this.GO_Momo[2].GetDisappeared())
		{
			this.GO_SlimeOff3.SetActive(false);
			this.GO_Price3.SetActive(true);
			this.Btn_Slime3.enabled = true;
		}
		else
		{
			this.GO_SlimeOff3.SetActive(true);
			this.GO_Price3.SetActive(false);
			this.Btn_Slime3.enabled = false;
		}
		if (this.GO_Momo[3].GetDisappeared())
		{
			this.GO_SlimeOff4.SetActive(false);
			this.GO_Price4.SetActive(true);
			this.Btn_Slime4.enabled = true;
		}
		else
		{
			this.GO_SlimeOff4.SetActive(true);
			this.GO_Price4.SetActive(false);
			this.Btn_Slime4.enabled = false;
		}
		if (this.GO_Momo[4].GetDisappeared())
		{
			this.GO_SlimeOff5.SetActive(false);
			this.GO_Price5.SetActive(true);
			this.Btn_Slime5.enabled = true;
		}
		else
		{
			this.GO_SlimeOff5.SetActive(true);
			this.GO_Price5.SetActive(false);
			this.Btn_Slime5.enabled = false;
		}
		if (this.GO_Momo[5].GetDisappeared())
		{
			this.GO_SlimeOff6.SetActive(false);
			this.GO_Price6.SetActive(true);
			this.Btn_Slime6.enabled = true;
		}
		else
		{
			this.GO_SlimeOff6.SetActive(true);
			this.GO_Price6.SetActive(false);
			this.Btn_Slime6.enabled = false;
		}
		if (this.GO_Momo[6].GetDisappeared())
		{
			this.GO_SlimeOff7.SetActive(false);
			this.GO_Price7.SetActive(true);
			this.Btn_Slime7.enabled = true;
		}
		else
		{
			this.GO_SlimeOff7.SetActive(true);
			this.GO_Price7.SetActive(false);
			this.Btn_Slime7.enabled = false;
		}
		if (this.GO_Momo[7].GetDisappeared())
		{
			this.GO_SlimeOff8.SetActive(false);
			this.GO_Price8.SetActive(true);
			this.Btn_Slime8.enabled = true;
		}
		else
		{
			this.GO_SlimeOff8.SetActive(true);
			this.GO_Price8.SetActive(false);
			this.Btn_Slime8.enabled = false;
		}
		this.iMoney = (int)this.S_Singleton.GetMoney();
		// The "#,###" format renders zero as an empty string, so zero is written explicitly;
		// otherwise 12345 shows as "12,345" with the culture's group separator.
		if (this.iMoney == 0)
		{
			this.Txt_Money.text = "0";
		}
		else
		{
			this.Txt_Money.text = string.Format("{0:#,###}", this.iMoney);
		}
		// Price is a tenth of money, truncated: 12,345 gives 1234.5 and then 1234, and any amount
		// below 10 gives 0.
		this.iPrice = (int)(this.iMoney * 0.1f);
		// Each of the eight price texts gets the same value, with the same zero special case as
		// the money text.
		if (this.iPrice == 0)
		{
			this.Txt_Price1.text = "0";
		}
		else
		{
			this.Txt_Price1.text = string.Format("{0:#,###}", this.iPrice);
		}
		if (this.iPrice == 0)
		{
			this.Txt_Price2.text = "0";
		}
		else
		{
			this.Txt_Price2.text = string.Format("{0:#,###}", this.iPrice);
		}
		if (this.iPrice == 0)
		{
			this.Txt_Price3.text = "0";
		}
		else
		{
			this.Txt_Price3.text = string.Format("{0:#,###}", this.iPrice);
		}
		if (this.iPrice == 0)
		{
			this.Txt_Price4.text = "0";
		}
		else
		{
			this.Txt_Price4.text = string.Format("{0:#,###}", this.iPrice);
		}
		if (this.iPrice == 0)
		{
			this.Txt_Price5.text = "0";
		}
		else
		{
			this.Txt_Price5.text = string.Format("{0:#,###}", this.iPrice);
		}
		if (this.iPrice == 0)
		{
			this.Txt_Price6.text = "0";
		}
		else
		{
			this.Txt_Price6.text = string.Format("{0:#,###}", this.iPrice);
		}
		if (this.iPrice == 0)
		{
			this.Txt_Price7.text = "0";
		}
		else
		{
			this.Txt_Price7.text = string.Format("{0:#,###}", this.iPrice);
		}
		if (this.iPrice == 0)
		{
			this.Txt_Price8.text = "0";
		}
		else
		{
			this.Txt_Price8.text = string.Format("{0:#,###}", this.iPrice);
		}
	}

	public void OnClickClose()
	{
		this.SC_Sounds.PlayClick();
		this.GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
		this.GO_Window.GetComponent<Image>().DOFade(0f, 0.4f)
			.SetEase(Ease.Linear)
			.OnComplete(this.CallbackShowOff)
			.SetUpdate(true);
	}

	/// <summary>
	/// Order matters: time resumes and looped sound restarts before the popup flag clears and the
	/// window hides, and clearing the flag stops Escape handling in Update.
	/// </summary>
	public void CallbackShowOff()
	{
		Time.timeScale = 1f;
		this.SC_Sounds.ResumeLoopSound();
		this.S_Singleton.SetShowRStorePopup(false);
		this.GO_Window.SetActive(false);
	}

	/// <summary>
	/// Example: money 12,345 with price 1234 leaves 11,111, which is shown and saved. The slot is
	/// then marked sold, and GameController shows Character 0.
	/// </summary>
	public void OnClickSlime1()
	{
		this.SC_Sounds.PlayBuy();
		this.iMoney -= this.iPrice;
		if (this.iMoney == 0)
		{
			this.Txt_Money.text = "0";
		}
		else
		{
			this.Txt_Money.text = string.Format("{0:#,###}", this.iMoney);
		}
		this.S_Singleton.SaveMoney(this.iMoney);
		this.GO_Momo[0].InitData(0, true);
		this.GO_SlimeOff1.SetActive(true);
		this.GO_Price1.SetActive(false);
		this.Btn_Slime1.enabled = false;
		this.GC_Controller.ShowSlimes(0);
	}

	/// <summary>
	/// Same purchase flow as OnClickSlime1, for slot 2 and Character index 1.
	/// </summary>
	public void OnClickSlime2()
	{
		this.SC_Sounds.PlayBuy();
		this.iMoney -= this.iPrice;
		if (this.iMoney == 0)
		{
			this.Txt_Money.text = "0";
		}
		else
		{
			this.Txt_Money.text = string.Format("{0:#,###}", this.iMoney);
		}
		this.S_Singleton.SaveMoney(this.iMoney);
		this.GO_Momo[1].InitData(1, true);
		this.GO_SlimeOff2.SetActive(true);
		this.GO_Price2.SetActive(false);
		this.Btn_Slime2.enabled = false;
		this.GC_Controller.ShowSlimes(1);
	}

	/// <summary>
	/// Same purchase flow for slot 3 and Character index 2.
	/// </summary>
	public void OnClickSlime3()
	{
		this.SC_Sounds.PlayBuy();
		this.iMoney -= this.iPrice;
		if (this.iMoney == 0)
		{
			this.Txt_Money.text = "0";
		}
		else
		{
			this.Txt_Money.text = string.Format("{0:#,###}", this.iMoney);
		}
		this.S_Singleton.SaveMoney(this.iMoney);
		this.GO_Momo[2].InitData(2, true);
		this.GO_SlimeOff3.SetActive(true);
		this.GO_Price3.SetActive(false);
		this.Btn_Slime3.enabled = false;
		this.GC_Controller.ShowSlimes(2);
	}

	/// <summary>
	/// Same purchase flow for slot 4 and Character index 3.
	/// </summary>
	public void OnClickSlime4()
	{
		this.SC_Sounds.PlayBuy();
		this.iMoney -= this.iPrice;
		if (this.iMoney == 0)
		{
			this.Txt_Money.text = "0";
		}
		else
		{
			this.Txt_Money.text = string.Format("{0:#,###}", this.iMoney);
		}
		this.S_Singleton.SaveMoney(this.iMoney);
		this.GO_Momo[3].InitData(3, true);
		this.GO_SlimeOff4.SetActive(true);
		this.GO_Price4.SetActive(false);
		this.Btn_Slime4.enabled = false;
		this.GC_Controller.ShowSlimes(3);
	}

	/// <summary>
	/// Same purchase flow for slot 5 and Character index 4.
	/// </summary>
	public void OnClickSlime5()
	{
		this.SC_Sounds.PlayBuy();
		this.iMoney -= this.iPrice;
		if (this.iMoney == 0)
		{
			this.Txt_Money.text = "0";
		}
		else
		{
			this.Txt_Money.text = string.Format("{0:#,###}", this.iMoney);
		}
		this.S_Singleton.SaveMoney(this.iMoney);
		this.GO_Momo[4].InitData(4, true);
		this.GO_SlimeOff5.SetActive(true);
		this.GO_Price5.SetActive(false);
		this.Btn_Slime5.enabled = false;
		this.GC_Controller.ShowSlimes(4);
	}

	/// <summary>
	/// Same purchase flow for slot 6 and Character index 5.
	/// </summary>
	public void OnClickSlime6()
	{
		this.SC_Sounds.PlayBuy();
		this.iMoney -= this.iPrice;
		if (this.iMoney == 0)
		{
			this.Txt_Money.text = "0";
		}
		else
		{
			this.Txt_Money.text = string.Format("{0:#,###}", this.iMoney);
		}
		this.S_Singleton.SaveMoney(this.iMoney);
		this.GO_Momo[5].InitData(5, true);
		this.GO_SlimeOff6.SetActive(true);
		this.GO_Price6.SetActive(false);
		this.Btn_Slime6.enabled = false;
		this.GC_Controller.ShowSlimes(5);
	}

	/// <summary>
	/// Same purchase flow for slot 7 and Character index 6.
	/// </summary>
	public void OnClickSlime7()
	{
		this.SC_Sounds.PlayBuy();
		this.iMoney -= this.iPrice;
		if (this.iMoney == 0)
		{
			this.Txt_Money.text = "0";
		}
		else
		{
			this.Txt_Money.text = string.Format("{0:#,###}", this.iMoney);
		}
		this.S_Singleton.SaveMoney(this.iMoney);
		this.GO_Momo[6].InitData(6, true);
		this.GO_SlimeOff7.SetActive(true);
		this.GO_Price7.SetActive(false);
		this.Btn_Slime7.enabled = false;
		this.GC_Controller.ShowSlimes(6);
	}

	/// <summary>
	/// Same purchase flow for slot 8 and Character index 7; a second buy in one opening deducts the
	/// same cached price again.
	/// </summary>
	public void OnClickSlime8()
	{
		this.SC_Sounds.PlayBuy();
		this.iMoney -= this.iPrice;
		if (this.iMoney == 0)
		{
			this.Txt_Money.text = "0";
		}
		else
		{
			this.Txt_Money.text = string.Format("{0:#,###}", this.iMoney);
		}
		this.S_Singleton.SaveMoney(this.iMoney);
		this.GO_Momo[7].InitData(7, true);
		this.GO_SlimeOff8.SetActive(true);
		this.GO_Price8.SetActive(false);
		this.Btn_Slime8.enabled = false;
		this.GC_Controller.ShowSlimes(7);
	}
}
