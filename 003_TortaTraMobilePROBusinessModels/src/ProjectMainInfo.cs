/*
 * Tree node for a project: its id, name, a ProjectIds string, location, state flags and nested
 * sub-projects of the same type.
 */
using System.Collections;
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Business.Models {

    public class ProjectMainInfo {
        public int Id { get; set; }

        public string Name { get; set; }

        public string ProjectIds { get; set; }

        public LocationModel Location { get; set; }

        public bool IsNotAccessibleByUser { get; set; }

        public bool IsNewlyCreated { get; set; }

        public bool IsImported { get; set; }

        public IEnumerable<ProjectMainInfo> SubProjects { get; set; }

        /// <summary>
        /// Stored on its own, not counted from SubProjects, so the two can differ.
        /// </summary>
        public int SubprojectsCount { get; set; }

        /// <summary>
        /// Defaults to true, so actions stay allowed unless something turns them off.
        /// </summary>
        public bool AllowActions { get; set; } = true;

        /// <summary>
        /// Starts SubProjects as an empty List, so it can be enumerated without a null check.
        /// </summary>
        public ProjectMainInfo () {
            SubProjects = new List<ProjectMainInfo> ();
        }
    }
}
