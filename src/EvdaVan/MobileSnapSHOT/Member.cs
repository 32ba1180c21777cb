using System.Collections.Generic;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// A panel that belongs to a group of GroupManager. Name is the member's name in its group,
	/// not the object's name.
	/// </summary>
	public class Member : MonoBehaviour
	{
		/// <summary>
		/// Every member that has woken, active or not, so that hidden members can be shown again.
		/// </summary>
		internal static List<Member> All = new List<Member>();

		public string GroupName;
		public string Name;

		void Awake()
		{
			All.Add(this);
		}

		void OnDestroy()
		{
			All.Remove(this);
		}
	}
}
