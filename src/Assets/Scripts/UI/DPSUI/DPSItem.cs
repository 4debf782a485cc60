/*
 * Fills one row of the damage ranking list for a hero: portrait, job, reinforce and level text,
 * rank, and total, physical and magic damage with bar fills. DPSUI creates each row and calls Init
 * again on every refresh, so Init must rewrite every field it owns each time. The stored hero is
 * what DPSUI.SetSelect compares against and what a click hands to HeroUI.
 */
using UnityEngine;


using Sysanex;

public class DPSItem : MonoBehaviour
{
	public UILabel rank;
	public UISprite icon;
	public UILabel reinforce;
	public UILabel level;
	public UILabel heroName;
	public UISprite physicsDamageProgress;
	public UILabel physicsDamageAmount;
	public UISprite magicDamageProgress;
	public UILabel magicDamageAmount;
	public UISprite physicsDamageIcon;
	public UISprite magicDamageIcon;
	public GameObject selectFrame;
	public UILabel damage;
	public UISprite jobIcon;
	
	private UserCharacterInfo hero = null;
	private eGameType gameType;
	
	/// <summary>
	/// dpsInfo is null for a freshly created row, which then shows a zero total and empty bars
	/// until a refresh supplies numbers.
	/// </summary>
	public void Init(UserCharacterInfo hero, eGameType gameType, int rank, DPSInfo dpsInfo = null)
	{
		this.hero = hero;
		this.gameType = gameType;
		// When no selection frame is assigned, only hero and game type are stored and every label
		// keeps its prefab text.
		if (selectFrame == null)
		{
			return;
		}
		// In the guild head-hero battle the frame marks the player's own hero rather than the hero
		// picked in HeroUI.
		if (gameType == eGameType.GuildHeadHeroBattle)
		{
			if (hero == SingletonMono_Destroyable<UnitManager>.Instance.GetMineHero())
			{
				selectFrame.SetActive(true);
			}
			else
			{
				selectFrame.SetActive(false);
			}
		}
		else if (SingletonMono_Destroyable<HeroUI>.Instance.GetSelectedHero() == hero)
		{
			selectFrame.SetActive(true);
		}
		else
		{
			selectFrame.SetActive(false);
		}

		icon.spriteName = hero.GetPortrait();
		jobIcon.spriteName = Util.GetJobIcon(hero.GetJob());
		// A reinforce level of zero shows nothing instead of "+0".
		if(hero.reinforceLevel == 0)
		{
			reinforce.text = string.Empty;
		}
		else
		{
			reinforce.text = string.Format("+{0}", hero.reinforceLevel);
		}
		level.text = string.Format("Lv.{0}", hero.level);
		
		this.rank.text = rank.ToString();
		
		if (dpsInfo != null)
		{
			long dpsValue = dpsInfo.physicsDamage + dpsInfo.magicDamage;
			float totalDamageRatio = 0.0f;
			// A total of zero leaves the share at 0 instead of dividing by zero. Example: 300
			// physical plus 200 magic out of a 2000 total gives 0.25, passed on as 25 with one
			// decimal place.
			if (SingletonMono_Destroyable<DPSManager>.Instance.GetTotalDamage(gameType) != 0)
			{
				totalDamageRatio = (float)((double)dpsValue / (double)SingletonMono_Destroyable<DPSManager>.Instance.GetTotalDamage(gameType));
			}

			damage.text = string.Format("{0}: {1}({2}%)", Locale.Text("총 데미지"), dpsValue.ToAbbFormat(true), (totalDamageRatio * 100.0f).ToDecimalPointFormat(1));
			
			physicsDamageAmount.text = string.Format("{0}({1}%)", dpsInfo.physicsDamage.ToAbbFormat(true), (dpsInfo.physicsDamageRatio * 100.0f).ToDecimalPointFormat(1));
			// The ratio from DPSInfo drives the bar directly as its 0 to 1 fill amount.
			physicsDamageProgress.fillAmount = dpsInfo.physicsDamageRatio;
			
			magicDamageAmount.text = string.Format("{0}({1}%)", dpsInfo.magicDamage.ToAbbFormat(true), (dpsInfo.magicDamageRatio * 100.0f).ToDecimalPointFormat(1));
			magicDamageProgress.fillAmount = dpsInfo.magicDamageRatio;
		}
		else
		{
			damage.text = string.Format("{0}: 0(0%)", Locale.Text("총 데미지"));
			physicsDamageAmount.text = string.Empty;
			physicsDamageProgress.fillAmount = 0.0f;
			magicDamageAmount.text = string.Empty;
			magicDamageProgress.fillAmount = 0.0f;
		}

		// Guild head-hero rows show the owner's nickname; every other mode shows the hero's name.
		if (gameType == eGameType.GuildHeadHeroBattle)
		{
			heroName.text = hero.GetUserNickname();
		}
		else
		{
			heroName.text = hero.GetHeroName();
		}
	}
	
	public UserCharacterInfo GetHero()
	{
		return this.hero;
	}
	
	public void OnClick_Item()
	{
		SoundManager.PlayButtonClick();
		
		// During the guild head-hero battle a click only plays the sound, since the frame there
		// tracks the player's own hero.
		if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.GuildHeadHeroBattle)
		{
			return;
		}

		SingletonMono_Destroyable<HeroUI>.Instance.SetSelect(this.hero, true, true);
	}
	
	public void SetSelect(bool select)
	{
		selectFrame.SetActive(select);
	}
	
	public void OnClick_ToolTip1()
	{
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<ToolTip>.Instance.Show(this.physicsDamageIcon.gameObject, Locale.Text("물리 데미지"));
	}
	
	public void OnClick_ToolTip2()
	{
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<ToolTip>.Instance.Show(this.magicDamageIcon.gameObject, Locale.Text("마법 데미지"));
	}
	
	public void OnClick_JobInfo()
	{
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<ToolTip>.Instance.Show(this.jobIcon.gameObject, this.hero.GetJobName());
	}
}
