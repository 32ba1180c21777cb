/*
 * Handles the sub-flight-plan options menu. Show*Panel methods change which panel Member is
 * visible through GroupManager. Send* methods pass a command to the TCP interaction object reached
 * through ConfigurationFilesLoader. Legs are numbered 1 for blue, 2 for red and 3 for black. Awake
 * publishes the instance in a static field and Start hides the options group, so the menu opens
 * closed.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
	{
	public class
	SubFlightPlanCommands : MonoBehaviour
		{
		/// <summary>
		/// Assigned in Awake, so it is null until this component has woken. If several copies
		/// exist, the last one to wake replaces the others.
		/// </summary>
		public  static	SubFlightPlanCommands	Instance;			//Should only be declared ONCE so make available to entire class
		//----------------------------
		public	Member	OptionsPanel;
		//----------------------------
		public	Member	ShowLegsPanel;
		public	Member	ResetLegsPanel;
		public	Member	BringLegsToFrontsPanel;
		public	Member	SuspendPhotographyPanel;
		public	Member	SkipPhotosPanel;

		bool	_isShowFlightPlan;
		public bool IsShow {
			get {
				return _isShowFlightPlan;
			}
		}

		//------------------------------------------------
		void	Awake 		()
			{
			Instance = this;
			}

		//------------------------------------------
		void	Start		()
			{
			// Runs in Start rather than Awake so that other singletons, such as
			// GroupManager.Instance, have already been assigned in their own Awake.
			DisableAllPanels();
			}

		//------------------------------------------
		void	Update		()
			{
			}
		//------------------------------------------
		public	void	DisableAllPanels ()
			{
			// Switches off the whole group that OptionsPanel belongs to, which hides every member
			// of that group.
			GroupManager.Instance.EnableGroup(OptionsPanel.GroupName, false);
			}
		//------------------------------------------
		void
		EnablePanel ( Member panel)
			{
			// Shows only the named member of the panel's own group and hides its siblings, so each
			// Show*Panel call swaps one panel for another.
			GroupManager.Instance.EnableOnlyMember(panel.GroupName,panel.Name);
			}
		//------------------------------------------
		public	void	ShowOptionsPanel ()
			{
			// Disable all panels to ensure new panel will appear
			UIConfigCommands.Instance.DisableAllPanels();
			// OptionsPanel then becomes the only visible member of its group.
			EnablePanel(OptionsPanel);
			}
		//------------------------------------------
		public	void	ShowLegPanel ()
			{
			EnablePanel(ShowLegsPanel);
			}
		//------------------------------------------
		public	void	SendShowBlueLegCommand ()
			{
			// Sends the opposite of sub plan 1's current LegShown flag, so each press toggles the
			// blue leg. The two methods below do the same for plans 2 and 3 (red and black).
			ConfigurationFilesLoader.TcpInteraction_Instance.showLegsCommand(1,!ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.LegShown);
			}
		//------------------------------------------
		public	void	 SendShowRedLegCommand ()
			{
			ConfigurationFilesLoader.TcpInteraction_Instance.showLegsCommand(2,!ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.LegShown);
			}

		//------------------------------------------
		public	void	SendShowBlackLegCommand ()
			{
			ConfigurationFilesLoader.TcpInteraction_Instance.showLegsCommand(3,!ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.LegShown);
			}

		//------------------------------------------
		public	void	SendShowAllLegsCommand ()
			{
			// Covers every leg in one command and passes no show/hide flag.
			ConfigurationFilesLoader.TcpInteraction_Instance.showAllLegsCommand();			
			}
		//------------------------------------------
		public	void	ShowResetLegPanel ()
			{
			EnablePanel(ResetLegsPanel);
			}

		//------------------------------------------
		public	void	SendResetBlueLegCommand ()
			{
			// Reset leg numbers follow the same 1, 2, 3 order (blue, red, black) as the show
			// commands.
			ConfigurationFilesLoader.TcpInteraction_Instance.resetLegsCommand(1);
			}

		//------------------------------------------
		public	void	SendResetRedLegCommand ()
			{
			ConfigurationFilesLoader.TcpInteraction_Instance.resetLegsCommand(2);
			}

		//------------------------------------------
		public	void	SendResetBlackLegCommand ()
			{
			ConfigurationFilesLoader.TcpInteraction_Instance.resetLegsCommand(3);
			}

		//------------------------------------------
		public	void	SendResetDefaultLegsCommand ()
			{
			// Restores the default legs in a single command, without a leg number.
			ConfigurationFilesLoader.TcpInteraction_Instance.resetDefaultBlueLegsCommand();
			}

		//------------------------------------------
		public	void	ShowBringLegsToFrontPanel ()
			{
			EnablePanel(BringLegsToFrontsPanel);
			}

		//------------------------------------------
		public	void	SendBringToFrontBlueLegCommand ()
			{
			// Bring-to-front commands take the same leg numbers, 1, 2 and 3.
			ConfigurationFilesLoader.TcpInteraction_Instance.bringLegsToFrontCommand(1);
			}

		//------------------------------------------
		public	void	SendBringToFrontRedLegCommand ()
			{
			ConfigurationFilesLoader.TcpInteraction_Instance.bringLegsToFrontCommand(2);
			}

		//------------------------------------------
		public	void	SendBringToFrontBlackLegCommand ()
			{
			ConfigurationFilesLoader.TcpInteraction_Instance.bringLegsToFrontCommand(3);
			}
			
		//------------------------------------------
		public	void	SendBringToFrontAllLegsCommand ()
			{
			// Issues resetDefaultBlueLegsCommand, the same call that SendResetDefaultLegsCommand
			// makes.
			ConfigurationFilesLoader.TcpInteraction_Instance.resetDefaultBlueLegsCommand();
			}

		//------------------------------------------
		public	void	ShowSuspendPhotographyPanel ()
			{
			EnablePanel(SuspendPhotographyPanel);
			}

		//------------------------------------------
		public	void	SendSaveSuspendPhotographyCommand ()
			{
            // Saves the suspend-photography setting. The method below sends the matching reset
            // command.
            ConfigurationFilesLoader.TcpInteraction_Instance.saveSuspendedPhotographyCommand();
			}
			
		//------------------------------------------
		public	void	SendResetSuspendPhotographyCommand ()
			{
            ConfigurationFilesLoader.TcpInteraction_Instance.resetSuspendedPhotographyCommand();
			}

		//------------------------------------------
		public	void	ShowSkipPhotosPanel ()
			{
			EnablePanel(SkipPhotosPanel);
			}

		//------------------------------------------
		public	void	SendSaveSkipEverySecondPhoto ()
			{
            // Saves the skip-every-second-photo setting. SendResetSkipEverySecondPhoto below sends
            // the matching reset.
            ConfigurationFilesLoader.TcpInteraction_Instance.saveSkipPhotoCommand();
			}
			
		//------------------------------------------
		public	void	SendResetSkipEverySecondPhoto ()
			{
            ConfigurationFilesLoader.TcpInteraction_Instance.resetSkipPhotoCommand();
			}
	}
}
