// Replacement of Unity UI Extensions' UIPolygon (UnityEngine.UI.Extensions, not available here), written from the game's calls: holds the distances of the polygon's vertices and works out their points on redraw (no rendering here).

namespace UnityEngine.UI.Extensions
{
	public class UIPolygon : MonoBehaviour
	{
		public float[] VerticesDistances = new float[8];

		public Vector2[] Points { get; private set; }

		public void UpdateGraph()
		{
			int sides = VerticesDistances.Length;
			Vector2[] points = new Vector2[sides];
			for (int i = 0; i < sides; i++)
			{
				float angle = i * 2f * Mathf.PI / sides;
				points[i] = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * VerticesDistances[i];
			}
			Points = points;
		}
	}
}
