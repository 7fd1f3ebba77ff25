/*
 * Groups serializable defaults for a smooth-follow camera that Unity can save and edit.
 */
namespace BRIDAVEX
{
	[System.Serializable]
	public class CameraSmoothFollowSettings
	{
		public float distance = 7.66f;
		public float height = 3.8f;

		public float viewHeightRatio = .5f;

		/// <summary>
		/// Space only adds a 5-pixel inspector gap; values stay unchanged.
		/// </summary>
		[UnityEngine.Space(5f)]
		public float heightDamping = 2f;
		public float rotationDamping = 3f;

		[UnityEngine.Space(5f)]
		public bool followVelocity = true;
		public float velocityDamping = 5f;
	}
}
