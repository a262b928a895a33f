/*
 * Spins the attached object about its own Y axis at a frame-rate-independent speed.
 */
using UnityEngine;

namespace CodeStage.AntiCheat.Examples
{
	[AddComponentMenu("")]
	public class ActRotatorExample : MonoBehaviour 
	{
		/// <summary>
		/// Degrees per second; the Inspector limits it to between 1 and 100.
		/// </summary>
		[Range(1, 100)]
		public float speed = 5f;
		
		void Update()
		{
			transform.Rotate(0, speed * Time.deltaTime, 0, Space.Self);
		}
	}
}
