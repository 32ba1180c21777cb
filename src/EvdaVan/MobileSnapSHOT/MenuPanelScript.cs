/*
 * Holds a static tree of menus and builds the on-screen menu from it. MenuContainer keeps one
 * shared list of top-level entries, and each entry has a parent and a list of sub-entries.
 * MenuPanelScript rebuilds its SubPanel from one level of that tree: one button per entry plus a
 * back button, all sized to the widest label. It records the parent's name so ResetParentMenu can
 * step back one level. Grid repositioning is deferred to the next Update through a flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
namespace EvdaVan.MobileSnapSHOT
{
    public class MenuContainer
    {
        /// <summary>
        /// One list shared by the whole program. OrderMenus replaces this list object, so a list
        /// obtained earlier through Menus no longer reflects later changes.
        /// </summary>
        private static List<MenuContainer> menus = new List<MenuContainer>();
        public static List<MenuContainer> Menus
        {
            get { return menus; }
        }
        private int id;
        private MenuContainer parent;
        private string name;
        private bool isOption;
        private List<MenuContainer> submenus = new List<MenuContainer>();

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public MenuContainer Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public List<MenuContainer> SubMenus
        {
            get { return submenus; }
            set { submenus = value; }
        }
        public bool IsOption
        {
            get { return isOption; }
            set { isOption = value; }
        }


        public static void AddMenuContainer(MenuContainer menu)
        {
            menus.Add(menu);
        }

        /// <summary>
        /// Linear search that returns the first entry with a matching name, or null. The panel
        /// methods then read .Parent.Name, so a name they pass must exist and its entry must have a
        /// Parent.
        /// </summary>
        public static MenuContainer GetMenuContainer(string name)
        {
            foreach (MenuContainer menu in menus)
            {
                if (menu.Name.Equals(name))
                {
                    return menu;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches only the direct SubMenus of top-level entries, so entries nested two or more
        /// levels down are never found. The first match wins.
        /// </summary>
        public static MenuContainer GetSubMenuContainer(string name)
        {
            foreach (MenuContainer mainmenu in menus)
            {
                foreach (MenuContainer submenu in mainmenu.SubMenus)
                {
                    if (submenu.Name.Equals(name))
                    {
                        return submenu;
                    }
                }
            }
            return null;
        }

        public static bool GetIsMenu(string name)
        {
            foreach (MenuContainer menu in menus)
            {
                if (menu.Name.Equals(name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// OrderBy is a stable sort, so entries with equal IDs keep their insertion order.
        /// </summary>
        public static void OrderMenus()
        {
            var orderedMenus = menus.OrderBy(m => m.id);
            menus = orderedMenus.ToList();
        }
    }

    public class MenuPanelScript : MonoBehaviour
    {
        public GameObject MenuButtonPrefab;
        public GameObject BackButtonPrefab;
        public GameObject SubPanel;
        public float MaxWidth = 600;
        public int Padding = 10;
        public int ButtonSize = 20;

        private string menuName = string.Empty;
        public string MenuName
        {
            get { return menuName; }
        }
        public string ParentName = string.Empty;
        /// <summary>
        /// Set by ResetMenus and consumed once by the next Update.
        /// </summary>
        private bool repositionPanel = false;

        void Start()
        {
            ResetTopMenuButtons();
        }

        void Update()
        {
            if (repositionPanel)
            {
                SubPanel.GetComponent<UIGrid>().Reposition();
                repositionPanel = false;
            }
        }

        public void ResetTopMenuButtons()
        {
            ResetMenus("Menu", "None", MenuContainer.Menus);
        }

        /// <summary>
        /// isMenu picks the registry to search: top-level entries, or the first level below them.
        /// </summary>
        public void ResetMenuButtons(string menuName, bool isMenu)
        {
            MenuContainer parentContainer;

            if (isMenu)
            {
                parentContainer = MenuContainer.GetMenuContainer(menuName);
            }
            else
            {
                parentContainer = MenuContainer.GetSubMenuContainer(menuName);
            }

            // Stored before the rebuild, so MenuName reports the menu now shown; ResetMenus itself
            // only writes ParentName.
            this.menuName = menuName;
            ResetMenus(menuName, parentContainer.Parent.Name, parentContainer.SubMenus);
        }

        public void ResetParentMenu()
        {
            // "Menu" is the title used for the top level, so a parent named "Menu" means going
            // back to the root.
            if (ParentName.Equals("Menu"))
            {
                ResetTopMenuButtons();
            }
            else
            {
                MenuContainer parentContainer;

                if (MenuContainer.GetIsMenu(ParentName))
                {
                    parentContainer = MenuContainer.GetMenuContainer(ParentName);
                }
                else
                {
                    parentContainer = MenuContainer.GetSubMenuContainer(ParentName);
                }

                ResetMenus(ParentName, parentContainer.Parent.Name, parentContainer.SubMenus);
            }
        }

        #region Privates

        /// <summary>
        /// Lays out one button per entry, top to bottom. Example with 4 entries, a background
        /// height of 30 and Padding 10: panelHeight is 4*30 + 3*30 = 210, and the first offset is
        /// 105 - 60 = 45. Each later button sits 40 lower, giving 45, 5, -35 and -75. The width is
        /// the widest name length times the label width, capped at MaxWidth and then increased by
        /// 2*Padding + ButtonSize (600 becomes 640).
        /// </summary>
        private void ResetMenus(string menuname, string parentname, List<MenuContainer> menus)
        {
            // Saved so the back button, through ResetParentMenu, can rebuild the level above.
            ParentName = parentname; //For back functionality
            SubPanel.transform.DestroyAllChildren();

            // Get the width and height
            float width = 0.0f;
            float heightOffset = 0.0f;
            float offset = 0.0f;
            int index = 0;
            float panelHeight = 0.0f;

            foreach (MenuContainer menu in menus)
            {
                index++;

                GameObject go = Instantiate(MenuButtonPrefab,
                                            Vector3.zero,
                                            Quaternion.identity) as GameObject;
                go.transform.parent = SubPanel.transform;
                go.transform.localScale = Vector3.one;
                go.FindChildUILabel("Label").text = menu.Name;
                go.transform.FindChild("Background").GetComponent<UIStretch>().container = SubPanel;

                float menuWidth = menu.Name.Length * go.transform.FindChild("Label").GetComponent<UILabel>().width;

                if (menuWidth > width)
                {
                    width = menuWidth;
                }

                // Zero means the height is not known yet, so it is taken from the first button's
                // background and the panel size is computed once from it.
                if (heightOffset == 0)
                {
                    heightOffset = go.FindChildUISprite("Background").GetComponent<UISprite>().height;
                    panelHeight = (menus.Count * heightOffset) + (heightOffset * 3);
                    offset = (panelHeight * 0.5f) - (heightOffset * 2);
                }

                go.transform.localPosition = new Vector3(0, offset, -1);
                offset -= (heightOffset + Padding);
            }

            if (width >= MaxWidth)
            {
                width = MaxWidth;
            }

            width = (Padding * 2) + ButtonSize + width;
            float panelWidth = width;

            int menuCounter = 0;
            // Relies on the "Menu Button" children being in the same order as the menus list,
            // since menuCounter indexes that list.
            for (int buttonIndex = 0; buttonIndex < SubPanel.transform.childCount; buttonIndex++)
            {
                Transform go = SubPanel.transform.GetChild(buttonIndex);

                if (go.name.Contains("Menu Button"))
                {
                    go.GetComponent<BoxCollider>().size = new Vector3(width, go.gameObject.FindChildUISprite("Background").height, 0);

                    // Option entries lead nowhere deeper, so their submenu marker is hidden. The
                    // others get it placed 10 units in from the right edge.
                    if (menus[menuCounter].IsOption)
                    {
                        go.FindChild("Sub Menu Label").gameObject.SetActive(false);
                    }
                    else
                    {
                        go.FindChild("Sub Menu Label").transform.localPosition = new Vector3((width * 0.5f) - 10, 0, 0);
                    }

                    menuCounter++;
                }
            }

            GetComponent<UIPanel>().clipRange = new Vector4(0, 0, panelWidth, panelHeight);

            SubPanel.GetComponent<UIPanel>().clipRange = new Vector4(0, 0, width, panelHeight);
            SubPanel.GetComponent<UIGrid>().cellHeight = heightOffset + 10; // repositioning distance

            // The grid is repositioned in the next Update rather than here.
            repositionPanel = true;

            //Add back button
            GameObject goback = Instantiate(BackButtonPrefab,
                                        Vector3.zero,
                                        Quaternion.identity) as GameObject;
            goback.transform.parent = SubPanel.transform;
            goback.transform.localPosition = new Vector3(0, 0, -1);
            goback.transform.localScale = Vector3.one;
            // The collider centre is moved down by half the background height to line it up with
            // the button's drawn area.
            goback.GetComponent<BoxCollider>().center = new Vector3(0, -(goback.FindChildUISprite("Background").height * 0.5f), 0);
            goback.GetComponent<BoxCollider>().size = new Vector3(width, goback.FindChildUISprite("Background").height, 0);
            goback.GetComponent<UIAnchor>().container = SubPanel;
            goback.transform.FindChild("Background").GetComponent<UIStretch>().container = SubPanel;
            goback.transform.FindChild("Background").transform.localPosition = Vector3.zero;

            goback.FindChildUILabel("Title").text = menuName;
            goback.FindChildUILabel("Title").transform.localPosition = Vector3.zero;
            goback.FindChildUILabel("Label").transform.localPosition = new Vector3(-(width * 0.5f) + 10, 0, 0);

            // At the top level there is nothing to go back to, so the back button's collider,
            // button behaviour and label are switched off, leaving only the title.
            if (menuName.Equals("Menu"))
            {
                goback.GetComponent<BoxCollider>().enabled = false;
                goback.GetComponent<UIButton>().enabled = false;
                goback.FindChildUILabel("Label").enabled = false;
            }

            // Shifts the panel right by half its width plus the width of the "Snap Shot Menu
            // Button" background, and up by half its height. That button must exist in the scene
            // for this lookup to succeed.
            GetComponent<UIAnchor>().pixelOffset.x = (panelWidth * 0.5f) + GameObject.Find("Snap Shot Menu Button").FindChildUISprite("Background").width;
            GetComponent<UIAnchor>().pixelOffset.y = panelHeight * 0.5f;
        }

        #endregion
    }
}
