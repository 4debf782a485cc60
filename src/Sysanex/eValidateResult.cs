/*
 * Two-valued result of a validation check, with Pass as default zero.
 */
namespace Sysanex
{
	public enum eValidateResult
	{
		Pass,
		NotPass
	}
}
