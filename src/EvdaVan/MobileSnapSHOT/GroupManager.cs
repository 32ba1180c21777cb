using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// Shows and hides groups of panels: showing one member of a group hides the others.
	/// </summary>
	public class GroupManager : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so it is ready for the other scripts' Start.
		/// </summary>
		public static GroupManager Instance;

		void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Shows or hides every member of the group.
		/// </summary>
		public void EnableGroup(string groupName, bool enable)
		{
			foreach (Member member in Member.All)
			{
				if (member.GroupName == groupName)
				{
					member.gameObject.SetActive(enable);
				}
			}
		}

		/// <summary>
		/// Shows the named member of the group and hides the other members of that group.
		/// </summary>
		public void EnableOnlyMember(string groupName, string memberName)
		{
			foreach (Member member in Member.All)
			{
				if (member.GroupName == groupName)
				{
					member.gameObject.SetActive(member.Name == memberName);
				}
			}
		}
	}
}
