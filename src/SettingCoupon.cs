/*
 * Drives the coupon entry panel. Show resets the labels and the input. OnClick_Ok cleans and
 * checks the typed code locally, then sends it to the server, and the server callback reports the
 * outcome in a message box. The submit button is disabled when a request is sent and re-enabled
 * only when OnResult receives the RequestCoupon reply, so a second request cannot start while one
 * is pending. On an Ok result with couponType 1, two reward mails are added to the local user data
 * before the confirmation is shown.
 */
using System;
using UnityEngine;

public class SettingCoupon : MonoBehaviour, iMessageBox, iWWWResult
{
	public UILabel title;
	public UILabel info;
	public UILabel couponLabel;
	public UIInput couponInput;
	public UILabel coupon;
	public UIButton button;
	public UILabel buttonLabel;

	public void Show()
	{
		title.text = Locale.Text("쿠폰 입력");
		info.text = Locale.Text("6자리 쿠폰 번호를 입력해주세요.\r\n예) DC99A9");
		couponLabel.text = Locale.Text("쿠폰 번호");
		buttonLabel.text = Locale.Text("쿠폰 확인");

		button.isEnabled = true;
		coupon.text = string.Empty;

		couponInput.value = string.Empty;
	}

	public void OnClick_Ok()
	{
		SoundManager.PlayButtonClick();

		int pos;

		// The code is cut at the first line break: Environment.NewLine is tried first and a bare
		// '\n' second, so "AB12CD\nXY" becomes "AB12CD" on any platform.
		pos = coupon.text.IndexOf(Environment.NewLine);

		if (pos != -1)
		{
			coupon.text = coupon.text.Substring(0, pos);
		}

		pos = coupon.text.IndexOf('\n');

		if (pos != -1)
		{
			coupon.text = coupon.text.Substring(0, pos);
		}

		// Writes the trimmed text back so the input field shows exactly what is being checked.
		couponInput.value = coupon.text;

		// Spaces are stripped and shown back to the user, but the request is not sent, so a second
		// press is needed with the cleaned code.
		if (coupon.text.IndexOf(' ') != -1)
		{
			SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("공백은 포함될 수 없습니다."), 0, 2.3f);

			coupon.text = coupon.text.Replace(" ", string.Empty);

			couponInput.value = coupon.text;

			return;
		}

		if (Util.CheckingSpecialText(coupon.text) == true)
		{
			SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("특수 문자는 입력할 수 없습니다."), 0, 2.3f);

			return;
		}

		// This check runs last, so an empty or seven-character code only reaches it after passing
		// the space and special-character checks; exactly six characters are required.
		if (coupon.text.Length != 6)
		{
			SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("쿠폰 번호를 입력하세요."), 0, 2.3f);

			return;
		}

		button.isEnabled = false;

		// 쿠폰 번호 적힌텍스트를 갖고온다
		Sysanex.RequestCouponClass request = new Sysanex.RequestCouponClass();

		request.userID = DataManager.Instance.GetUserID();
		request.couponNo = coupon.text;

		WWWManager.Instance.CallServerAPI(this, eServerAPIType.RequestCoupon, request.ToJson());
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		switch (apiType)
		{
			case eServerAPIType.RequestCoupon:
				// The button is re-enabled whatever the result, and a non-Success result shows
				// nothing else.
				button.isEnabled = true;

				if (result == eServerResult.Success)
				{
					Sysanex.CouponResultClass resultData = (Sysanex.CouponResultClass)data;

					// Each failure code maps to its own SimpleOK message; a result value with no
					// case here shows nothing.
					switch (resultData.result)
					{
						case Sysanex.eCouponResult.NotTerm:
							MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("사용 가능한 조건에 해당되지 않습니다."));
							break;
						case Sysanex.eCouponResult.NotValid:
							MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("쿠폰 번호가 올바르지 않습니다."));
							break;
						case Sysanex.eCouponResult.Expired:
							MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("쿠폰 유효기간이 지났습니다."));
							break;
						case Sysanex.eCouponResult.Used:
							MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("이미 사용된 쿠폰입니다."));
							break;
						case Sysanex.eCouponResult.Overlap:
							MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("현재 계정에 중복 사용 가능한 쿠폰이 아닙니다."));
							break;
						case Sysanex.eCouponResult.Ok:
							{
								if (resultData.couponType == 1)
								{
									MailInfo mailInfo = new MailInfo();

									mailInfo.title = "쿠폰 보상";
									mailInfo.assetList = new System.Collections.Generic.List<Sysanex.AssetInfoClass>();

									mailInfo.assetList.Add(new Sysanex.AssetInfoClass()
									{
										assetType = Sysanex.eAssetType.Jewel,
										amount = 5000
									});

									// The Jewel amount and the three S-quality items go in two
									// separate mails, each added with the same second argument of
									// 7.
									DataManager.Instance.userData.AddMail(mailInfo, 7);

									mailInfo = new MailInfo();

									mailInfo.title = "쿠폰 보상";
									mailInfo.assetList = new System.Collections.Generic.List<Sysanex.AssetInfoClass>();

									mailInfo.assetList.Add(new Sysanex.AssetInfoClass()
									{
										assetType = Sysanex.eAssetType.Item,
										itemID = Sysanex.eItemID.AssassinSword,
										itemQuility = Sysanex.eItemQuality.S
									});

									mailInfo.assetList.Add(new Sysanex.AssetInfoClass()
									{
										assetType = Sysanex.eAssetType.Item,
										itemID = Sysanex.eItemID.Bow,
										itemQuility = Sysanex.eItemQuality.S
									});

									mailInfo.assetList.Add(new Sysanex.AssetInfoClass()
									{
										assetType = Sysanex.eAssetType.Item,
										itemID = Sysanex.eItemID.Staff,
										itemQuility = Sysanex.eItemQuality.S
									});

									DataManager.Instance.userData.AddMail(mailInfo, 7);
								}

								// The field is cleared only after a successful redemption, so a
								// rejected code stays on screen for editing.
								coupon.text = string.Empty;
								couponInput.value = string.Empty;

								MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("아이템이 우편함으로 발송되었습니다."));
							}
							break;
					}
				}
				break;
		}
	}
}
