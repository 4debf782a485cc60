/*
 * Stores a build.major.minor version, converts it to and from dotted text, serializes itself with
 * JsonFx, and ranks itself against a newer version to pick an update step.
 */
using UnityEngine;
using JsonFx.Json;

namespace Sysanex {
	public class Version {
		public int buildVersion = 0;
		public int majorVersion = 0;
		public int minorVersion = 0;
		public eSystemOS clientOS;
		public int patchNoteNo = 0;

		public Version() {}
		public Version(int build, int major, int minor) {
			buildVersion = build;
			majorVersion = major;
			minorVersion = minor;
		}
		public Version(string build, string major, string minor) {
			buildVersion = int.Parse(build);
			majorVersion = int.Parse(major);
			minorVersion = int.Parse(minor);
		}
		public Version(string version) {
			SetVersion(version);
		}

		public string GetVersion() {
			return string.Format("{0}.{1}.{2}", buildVersion, majorVersion, minorVersion);
		}

		public void SetVersion(string version) {
			string[] split = version.Split('.');
			buildVersion = int.Parse(split[0]);
			majorVersion = int.Parse(split[1]);
			minorVersion = int.Parse(split[2]);
		}

		public string ToJson() {
			return JsonWriter.Serialize(this);
		}

		/// <summary>
		/// Build is compared first, then major, then minor, and a higher part returns Ok. Against
		/// 1.3.0, version 1.2.9 gives HaveToDownload and 0.9.9 gives Change. Version 1.3.0 against
		/// 1.3.2 gives ShallYouDownload.
		/// </summary>
		public eVersionCompareResultType CompareVersion(Version lastestVersion) {
			// 빌드가 낮은경우
			if ( buildVersion < lastestVersion.buildVersion ) {
				return eVersionCompareResultType.Change;
			} else if ( buildVersion > lastestVersion.buildVersion ) {
				return eVersionCompareResultType.Ok;
			}

			// 메이저가 낮은경우
			if ( majorVersion < lastestVersion.majorVersion ) {
				return eVersionCompareResultType.HaveToDownload;
			} else if ( majorVersion > lastestVersion.majorVersion ) {
				return eVersionCompareResultType.Ok;
			}

			// 마이너가 낮은경우
			if ( minorVersion < lastestVersion.minorVersion ) {
				return eVersionCompareResultType.ShallYouDownload;
			}

			return eVersionCompareResultType.Ok;
		}
	}
}
