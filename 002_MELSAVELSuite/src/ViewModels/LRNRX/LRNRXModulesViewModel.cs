/*
 * Loads learning courses, modules, module items and per-staff progress from LRNRXService and fills
 * gaps in each staff member's progress tree with zero-progress entries. It then turns the data
 * into DataTables for a window to display. Initialise must run first: it stores the four lists in
 * fields, normalizes the progress, then builds an overview table with one percentage column per
 * app that has courses, and one table per app with a column per module. GetAppCourses groups
 * course IDs by AppID for both table builders. Two commands close the owning window or open a bulk
 * signup dialog owned by it.
 */
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Helper_Classes;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.Models.LRNRX.LRNRX_Responses;
using MELSAVEL.Common.SharedUI.NotificationManagerServices;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.ViewModels.Base;
using MELSAVEL.Suite.Views.LearnRx;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace MELSAVEL.Suite.ViewModels.LRNRX
{
    /// <summary>
    /// Every table builder reads the four list fields, which are shared state between the
    /// processing methods.
    /// </summary>
    public class LRNRXModulesViewModel : ViewModelBase
    {
        /// <summary>
        /// The window passed in at construction; it becomes the owner of the signup dialog and is
        /// the window CloseWindowCommand closes.
        /// </summary>
        private readonly Window _currentWindow;

        /// <summary>
        /// These stay null until Initialise fills them, so the processing methods must not run
        /// before it.
        /// </summary>
        private List<LRNRXCourseResponse> _courses;
        private List<LRNRXModuleResponse> _modules;
        private List<LRNRXModuleItemResponse> _items;
        /// <summary>
        /// NormalizeStaffProgressData mutates these entries in place, adding missing course, module
        /// and item progress.
        /// </summary>
        private List<LRNRXStaffProgressResponse> _staffProgress;

        // Expose overview data
        public DataTable OverviewData { get; set; }

        // App-specific data tables
        public DataTable HubData { get; set; }
        /// <summary>
        /// Like HubData, each of these holds only a "Staff Name" column and no rows when no course
        /// carries that app's AppID.
        /// </summary>
        public DataTable QudaData { get; set; }
        public DataTable WebbitData { get; set; }
        public DataTable DocLinkData { get; set; }
        public DataTable HaloPayData { get; set; }
        public DataTable HaloTextData { get; set; }
        public DataTable ZephyrData { get; set; }

        // Display icons
        public bool HasQuda => PHSettings.QudaDisplayIcon;
        public bool HasWebbit => PHSettings.WebbitDisplayIcon;
        public bool HasHaloPay => PHSettings.HaloPayDisplayIcon;
        public bool HasZephyr => PHSettings.ZephyrDisplayIcon;

        /// <summary>
        /// App column names in the same order as OverviewData's columns after "Staff Name"; set by
        /// ProcessOverviewData.
        /// </summary>
        public List<string> OverviewAppColumns { get; set; }

        public LRNRXModulesViewModel(Window window)
        {
            _currentWindow = window;
        }

        /// <summary>
        /// Each read of these properties builds a new RelayCommand instance.
        /// </summary>
        public ICommand CloseWindowCommand => new RelayCommand(CloseWindow);
        public ICommand ConnectLRNRXCommand => new RelayCommand(ConnectLRNRXC);

        /// <summary>
        /// ShowDialog blocks until the signup window closes; any exception is logged and shown to
        /// the user instead of propagating.
        /// </summary>
        private void ConnectLRNRXC()
        {
            try
            {
                var LRNRX = new LRNRXBulkSignup();
                var viewModel = new LRNRXBulkSignupViewModel(LRNRX);
                LRNRX.Owner = _currentWindow;
                LRNRX.DataContext = viewModel;
                LRNRX.ShowDialog();
            }
            catch (System.Exception ex)
            {
                AppLogger.Error("Error opening LRNRX portal: " + ex.Message);
                Notifier.ErrorPH("Error opening LRNRX portal. Please contact support.");
            }
        }

        /// <summary>
        /// It awaits nothing, so it runs to completion before returning. An exception at any step
        /// is logged and reported, and tables not yet built by then keep their previous values.
        /// </summary>
        public async void Initialise()
        {
            try
            {
                _courses = LRNRXService.GetCourses();
                _modules = LRNRXService.GetModules();
                _items = LRNRXService.GetModuleItems();
                _staffProgress = LRNRXService.GetCourseProgress();

                // Normalization must come before building the tables, so that staff members have a
                // progress entry for each catalogue course and its modules when the builders look
                // them up.
                NormalizeStaffProgressData();
                ProcessOverviewData();
                ProcessAppSpecificData();
            }
            catch (System.Exception ex)
            {
                AppLogger.Error("Error loading LRNRX data: " + ex.Message);
                Notifier.ErrorPH("Error loading learning module data. Please contact support.");
            }
        }
        /// <summary>
        /// Builds one row per staff member with one column per app that has courses; each cell is
        /// that staff member's average progress over the app's courses.
        /// </summary>
        private void ProcessOverviewData()
        {
            OverviewData = new DataTable();
            OverviewData.Columns.Add("Staff Name", typeof(string));

            var appCourses = GetAppCourses();
            // The list fixes the column order, and apps with no course in appCourses are dropped.
            // For example, if only two of these apps have courses, the table has three columns.
            var activeApps = new List<AppNames> { AppNames.Hub, AppNames.Quda, AppNames.DocLink, AppNames.Webbit, AppNames.HaloPay, AppNames.ZephyrClaims, AppNames.HaloText }
                                .Where(appEnum => appCourses.ContainsKey(appEnum))
                                .ToList();

            foreach (var app in activeApps)
            {
                string appName = app.GetDescription();
                OverviewData.Columns.Add(appName, typeof(string));
            }

            OverviewAppColumns = activeApps.Select(app => app.GetDescription()).ToList();

            // Staff rows are sorted by name ascending, the same order CreateAppDataTable uses.
            var sortedStaff = _staffProgress.OrderBy(x => x.staffName).ToList();

            foreach (var staff in sortedStaff)
            {
                var row = OverviewData.NewRow();
                row["Staff Name"] = staff.staffName;

                foreach (var app in activeApps)
                {
                    string appName = app.GetDescription();
                    var appCourseProviderIds = appCourses[app];
                    var appProgress = staff.courses.Where(cp => appCourseProviderIds.Contains(cp.LRNRXID)).ToList();

                    if (appProgress.Any())
                    {
                        // Averages per-course GetProgress values computed against _modules. For
                        // example, courses at 50 and 100 give 75, written as "75.0%".
                        double avgProgress = appProgress.Average(cp => cp.GetProgress(_modules));
                        row[appName] = $"{avgProgress:F1}%";
                        if (app == AppNames.Hub)
                        {
                            AppLogger.Info($"Hub progress for {staff.staffName}: {avgProgress:F1}% from {appProgress.Count} courses");
                        }
                    }
                    else
                    {
                        // Set to 0% instead of N/A if no progress found for this app
                        row[appName] = "0%";
                        if (app == AppNames.Hub)
                        {
                            AppLogger.Info($"No Hub progress found for {staff.staffName}. Available course IDs: {string.Join(",", appCourseProviderIds)}");
                        }
                    }
                }

                OverviewData.Rows.Add(row);
            }
        }

        /// <summary>
        /// GetAppCourses is rebuilt here from _courses, and each of the seven tables is built
        /// independently from the same grouping.
        /// </summary>
        private void ProcessAppSpecificData()
        {
            var appCourses = GetAppCourses();

            // Create app-specific data tables
            HubData = CreateAppDataTable(AppNames.Hub, appCourses);
            QudaData = CreateAppDataTable(AppNames.Quda, appCourses);
            WebbitData = CreateAppDataTable(AppNames.Webbit, appCourses);
            DocLinkData = CreateAppDataTable(AppNames.DocLink, appCourses);
            HaloPayData = CreateAppDataTable(AppNames.HaloPay, appCourses);
            HaloTextData = CreateAppDataTable(AppNames.HaloText, appCourses);
            ZephyrData = CreateAppDataTable(AppNames.ZephyrClaims, appCourses);
        }
        /// <summary>
        /// Ensures complete data structure so all table cells can access progress data
        /// </summary>
        private void NormalizeStaffProgressData()
        {
            // For each staff member, walks catalogue courses, then that course's modules (matched
            // by CourseLRNRXID), then that module's items (matched by ModuleLRNRXID). It adds any
            // missing progress entry so the tree mirrors the catalogue. Existing entries,
            // including ones whose IDs are not in the catalogue, are kept unchanged.
            foreach (var staff in _staffProgress)
            {
                if (staff.courses == null) staff.courses = new List<LRNRXCourseProgressResponse>();

                // Get existing course IDs for this staff member
                var existingCourseIds = staff.courses.ToDictionary(c => c.LRNRXID, c => c);

                foreach (var course in _courses)
                {
                    // Create course progress if missing
                    if (!existingCourseIds.ContainsKey(course.LRNRXID))
                    {
                        var newCourseProgress = new LRNRXCourseProgressResponse
                        {
                            LRNRXID = course.LRNRXID,
                            modules = new List<LRNRXModuleProgressResponse>()
                        };
                        staff.courses.Add(newCourseProgress);
                        // The new entry is also recorded in the lookup so the following line finds
                        // it for this course.
                        existingCourseIds[course.LRNRXID] = newCourseProgress;
                    }

                    // Ensure course progress object is properly initialized
                    var courseProgress = existingCourseIds[course.LRNRXID];
                    if (courseProgress.modules == null) courseProgress.modules = new List<LRNRXModuleProgressResponse>();

                    // Get existing module IDs for this course
                    var courseModules = _modules.Where(m => m.CourseLRNRXID == course.LRNRXID).ToList();
                    // ToDictionary throws on a duplicate LRNRXID within one list; Initialise's
                    // catch then reports it as a load error.
                    var existingModuleIds = courseProgress.modules.ToDictionary(m => m.LRNRXID, m => m);

                    foreach (var module in courseModules)
                    {
                        // Create module progress if missing
                        if (!existingModuleIds.ContainsKey(module.LRNRXID))
                        {
                            var newModuleProgress = new LRNRXModuleProgressResponse
                            {
                                LRNRXID = module.LRNRXID,
                                moduleItems = new List<LRNRXModuleItemProgressResponse>()
                            };
                            courseProgress.modules.Add(newModuleProgress);
                            existingModuleIds[module.LRNRXID] = newModuleProgress;
                        }

                        // Ensure module progress object is properly initialized
                        var moduleProgress = existingModuleIds[module.LRNRXID];
                        if (moduleProgress.moduleItems == null) moduleProgress.moduleItems = new List<LRNRXModuleItemProgressResponse>();

                        // Get existing item IDs for this module
                        var moduleItems = _items.Where(i => i.ModuleLRNRXID == module.LRNRXID).ToList();
                        var existingItemIds = moduleProgress.moduleItems.ToDictionary(i => i.LRNRXID, i => i);

                        // Add missing module items with 0% progress
                        foreach (var item in moduleItems)
                        {
                            if (!existingItemIds.ContainsKey(item.LRNRXID))
                            {
                                // Added items start at 0.0 progress and copy their Type from the
                                // catalogue item.
                                var newItemProgress = new LRNRXModuleItemProgressResponse
                                {
                                    LRNRXID = item.LRNRXID,
                                    Progress = 0.0,
                                    Type = item.Type
                                };
                                moduleProgress.moduleItems.Add(newItemProgress);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one row per staff member for a single app, with a progress column and a
        /// tooltip-data column for each of the app's modules.
        /// </summary>
        private DataTable CreateAppDataTable(AppNames appName, Dictionary<AppNames, List<int>> appCourses)
        {
            var table = new DataTable();
            table.Columns.Add("Staff Name", typeof(string));

            // Without courses for this app, the table keeps only the "Staff Name" column and gets
            // no rows.
            if (!appCourses.ContainsKey(appName))
                return table;

            var appCourseProviderIds = appCourses[appName];

            // Get course IDs that match this app's provider IDs
            var appCourseIds = _courses
                .Where(c => appCourseProviderIds.Contains(c.LRNRXID))
                .Select(c => c.LRNRXID)
                .ToList();

            // Get modules for this app's courses using the actual course IDs
            var appModules = _modules
                .Where(m => appCourseIds.Contains(m.CourseLRNRXID))
                .OrderByDescending(m => m.IsCore)
                .ToList();

            // Add module columns
            var columnNames = new Dictionary<LRNRXModuleResponse, string>();
            // Core modules come first because OrderByDescending puts true before false; being a
            // stable sort, it keeps catalogue order within each group.
            foreach (var module in appModules)
            {
                // A missing title falls back to "Module <id>", for example "Module 42". A name
                // already taken gets a number, e.g. "Intro 2", since column names are unique.
                string moduleTitle = module.Title ?? $"Module {module.LRNRXID}";
                for (int n = 2; table.Columns.Contains(moduleTitle); n++)
                    moduleTitle = (module.Title ?? $"Module {module.LRNRXID}") + $" {n}";
                columnNames[module] = moduleTitle;
                table.Columns.Add(moduleTitle, typeof(string));
                // The companion column is named "<title>_TooltipData" and holds the
                // ModuleTooltipData object, or null, for that cell.
                table.Columns.Add($"{moduleTitle}_TooltipData", typeof(ModuleTooltipData));
            }

            // Add data for each staff member
            var sortedStaff = _staffProgress.OrderBy(x => x.staffName).ToList();
            foreach (var staff in sortedStaff)
            {
                var row = table.NewRow();
                row["Staff Name"] = staff.staffName;

                foreach (var module in appModules)
                {
                    // The same name as the column created above, or the row assignment throws.
                    string moduleTitle = columnNames[module];
                    // Takes the progress of the first matching module entry across the staff
                    // member's courses.
                    double moduleProgress = GetModuleProgressForStaff(staff, module.LRNRXID);
                    row[moduleTitle] = $"{moduleProgress:F1}%";

                    // Add tooltip data for this module
                    var tooltipData = GetModuleTooltipData(staff, module.LRNRXID);
                    // The tooltip is looked up separately from the progress value, but
                    // GetModuleTooltipData searches for the module entry the same way.
                    row[$"{moduleTitle}_TooltipData"] = tooltipData;

                    if (tooltipData != null)
                    {
                        AppLogger.Info($"Created tooltip data for {staff.staffName} - {moduleTitle}: {tooltipData.ModuleItems?.Count ?? 0} items");
                    }
                    else
                    {
                        AppLogger.Info($"No tooltip data created for {staff.staffName} - {moduleTitle}");
                    }
                }

                table.Rows.Add(row);
            }

            return table;
        }

        /// <summary>
        /// Scans the staff member's courses in list order and returns the Progress of the first
        /// module entry with this ID, or 0.0 when none matches. staff.courses must be non-null,
        /// which normalization ensures.
        /// </summary>
        private double GetModuleProgressForStaff(LRNRXStaffProgressResponse staff, int moduleId)
        {
            foreach (var course in staff.courses)
            {
                var module = course.modules?.FirstOrDefault(m => m.LRNRXID == moduleId);
                if (module != null)
                {
                    return module.Progress;
                }
            }
            return 0.0;
        }

        /// <summary>
        /// Groups course IDs by AppID and skips courses whose AppID is 0. For example, courses 5
        /// and 9 sharing one AppID give a single entry holding [5, 9].
        /// </summary>
        private Dictionary<AppNames, List<int>> GetAppCourses()
        {
            var appCourses = new Dictionary<AppNames, List<int>>();

            foreach (var course in _courses)
            {
                if (course.AppID != 0)
                {
                    if (!appCourses.ContainsKey(course.AppID))
                    {
                        appCourses[course.AppID] = new List<int>();
                    }
                    appCourses[course.AppID].Add(course.LRNRXID);
                }
            }

            return appCourses;
        }

        /// <summary>
        /// Returns null when staff is null, when the module ID is not in _modules, or when no
        /// course of the staff member holds an entry for it. Otherwise the title falls back to
        /// "Module &lt;id&gt;", without the numeric suffix the table columns may get.
        /// </summary>
        public ModuleTooltipData GetModuleTooltipData(LRNRXStaffProgressResponse staff, int moduleId)
        {
            if (staff == null) return null;

            var module = _modules.FirstOrDefault(m => m.LRNRXID == moduleId);
            if (module == null) return null;

            LRNRXModuleProgressResponse moduleProgress = null;
            foreach (var course in staff.courses)
            {
                moduleProgress = course.modules?.FirstOrDefault(m => m.LRNRXID == moduleId);
                if (moduleProgress != null) break;
            }

            if (moduleProgress == null) return null;

            var tooltipData = new ModuleTooltipData
            {
                ModuleTitle = module.Title ?? $"Module {moduleId}",
                ModuleItems = new List<ModuleItemTooltipData>()
            };

            // For a catalogue module whose course is in _courses, normalization has set
            // moduleItems. One tooltip item is added per progress item, in the entry's order.
            foreach (var itemProgress in moduleProgress.moduleItems)
            {
                // itemDetails is null for a progress item whose ID is not in _items, and it is
                // passed on as null.
                var itemDetails = _items.FirstOrDefault(i => i.LRNRXID == itemProgress.LRNRXID);
                var tooltipItem = new ModuleItemTooltipData(itemDetails, itemProgress);
                tooltipData.ModuleItems.Add(tooltipItem);
            }

            return tooltipData;
        }

        /// <summary>
        /// Closes the window given at construction; a failure is logged and shown to the user
        /// rather than thrown.
        /// </summary>
        private void CloseWindow()
        {
            try
            {
                _currentWindow.Close();
            }
            catch (System.Exception ex)
            {
                AppLogger.Error("Error occured whilst closing the window: " + ex.Message);
                Notifier.ErrorPH("Error occured whilst closing the window. Please contact support.");
            }
        }
    }
}
