using UnityEngine;

namespace MU
{
	/// <summary>
	/// The country an item of the country list stands for: its code and its factor.
	/// </summary>
	public class NationData : MonoBehaviour
	{
		public string m_strCode;
		public int m_nFactor;
	}
}
