namespace EvdaVan.MobileSnapSHOT {
    /** Information about the ProjectNumber.AreaNumber for the current project
     * provided by TornadoBase
     * 
     * Currently for Debug purposes
     * */
    public class BasicProjectInformation
    {
        /// <summary>
        /// -1 marks a number not yet set; ToString then prints "Project Info: -1:-1 newProject:
        /// True".
        /// </summary>
        public int projectNumber = -1;
        public int areaNumber = -1;
        public bool newProject = true;

        public BasicProjectInformation()
        {
        }

        public override string ToString()
        {
            string result = "Project Info: " + projectNumber + ":" + areaNumber + " newProject: " + newProject;
            return result;
        }
    }
}
