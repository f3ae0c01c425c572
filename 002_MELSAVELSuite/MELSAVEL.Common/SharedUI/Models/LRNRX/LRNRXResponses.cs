/*
 * Response shapes for the learning module. They are linked by IDs, not by nesting: a module names
 * its course through CourseLRNRXID, and an item names its module through ModuleLRNRXID. Progress
 * is built from the bottom up. An item holds its own percentage, a module averages its items, and
 * a course averages the modules given for it in a separate module list.
 */
using System.Collections.Generic;
using System.Linq;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Enums.LRNRX;

namespace MELSAVEL.Common.SharedUI.Models.LRNRX.LRNRX_Responses
{
    // Learning-module (LRNRX) courses, modules, items and staff progress (percent, 0-100).
    public class LRNRXCourseResponse
    {
        public int LRNRXID { get; set; }
        public AppNames AppID { get; set; }
        public string Title { get; set; }
    }

    public class LRNRXModuleResponse
    {
        public int LRNRXID { get; set; }
        public int CourseLRNRXID { get; set; }
        public bool IsCore { get; set; }
        public string Title { get; set; }
    }

    public class LRNRXModuleItemResponse
    {
        public int LRNRXID { get; set; }
        public int ModuleLRNRXID { get; set; }
        public ModuleItemType Type { get; set; }
        public string Title { get; set; }
    }

    public class LRNRXStaffProgressResponse
    {
        public string staffName { get; set; }
        public List<LRNRXCourseProgressResponse> courses { get; set; }
    }

    public class LRNRXCourseProgressResponse
    {
        public int LRNRXID { get; set; }
        public List<LRNRXModuleProgressResponse> modules { get; set; }
        /// <summary>Mean progress over the course's modules (from the module list); a module without progress counts 0.</summary>
        public double GetProgress(List<LRNRXModuleResponse> modules)
        {
            // Takes the course's modules from the list passed in, not from this.modules, so a
            // module the staff member never started still counts.
            var ids = modules.Where(m => m.CourseLRNRXID == LRNRXID).Select(m => m.LRNRXID).ToList();
            if (ids.Count == 0) return 0;
            // Example: three modules, two at 100 and 50 and one with no progress, give
            // (100+50+0)/3 = 50. A null modules list counts every module as 0.
            return ids.Average(id => this.modules?.FirstOrDefault(m => m.LRNRXID == id)?.Progress ?? 0);
        }
    }

    public class LRNRXModuleProgressResponse
    {
        public int LRNRXID { get; set; }
        /// <summary>
        /// No items, or a null list, gives 0 instead of the exception Average throws on an empty
        /// sequence.
        /// </summary>
        public double Progress => moduleItems == null || moduleItems.Count == 0 ? 0 : moduleItems.Average(i => i.Progress);
        public List<LRNRXModuleItemProgressResponse> moduleItems { get; set; }
    }

    public class LRNRXModuleItemProgressResponse
    {
        public int LRNRXID { get; set; }
        public double Progress { get; set; }
        public ModuleItemType Type { get; set; }
    }
}
