/*
 * One mail entry: title, attached asset list that starts empty, and remaining time string.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sysanex {
	public class MailInfoClass {
		public string title;
		public List<AssetInfoClass> assetList = new List<AssetInfoClass>();
		public string remainTime;
	}
}
