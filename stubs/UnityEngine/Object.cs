// Stand-in for UnityEngine.Object (Unity engine, not available here): the base of every engine object.
namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
	}
}
