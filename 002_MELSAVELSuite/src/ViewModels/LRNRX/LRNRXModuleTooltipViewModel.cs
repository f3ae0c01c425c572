/*
 * Turns a module item's definition and progress record into display strings for a tooltip: a
 * title, a type label, a percentage, and a done or not-done mark with its colour.
 * ModuleTooltipData groups those items under a module title.
 */
using MELSAVEL.Common.SharedUI.Models.LRNRX.LRNRX_Responses;
using System;
using System.Collections.Generic;

namespace MELSAVEL.Suite.ViewModels.LRNRX
{
    public class ModuleTooltipData
    {
        public string ModuleTitle { get; set; }

        public List<ModuleItemTooltipData> ModuleItems { get; set; }
    }

    public class ModuleItemTooltipData
    {
        public string Title { get; set; }
        public string TypeDisplay { get; set; }
        public string ProgressDisplay { get; set; }
        public string StatusIcon { get; set; }
        public string StatusColor { get; set; }

        public ModuleItemTooltipData(LRNRXModuleItemResponse itemDefinition, LRNRXModuleItemProgressResponse itemProgress)
        {
            // Falls back to the progress record's ID when there is no definition or title, so ID 7
            // gives "Item 7"; itemProgress itself must not be null.
            Title = itemDefinition?.Title ?? $"Item {itemProgress.LRNRXID}";
            // Any type other than Lesson is shown as "Quiz".
            TypeDisplay = itemProgress.Type == MELSAVEL.Common.Enums.LRNRX.ModuleItemType.Lesson ? "Lesson" : "Quiz";
            ProgressDisplay = $"{itemProgress.Progress}%";

            // Only 100 or more counts as done, so 99.5 gets the red cross.
            if (itemProgress.Progress >= 100.0)
            {
                StatusIcon = "✓";
                StatusColor = "Green";
            }
            else
            {
                StatusIcon = "✗";
                StatusColor = "Red";
            }
        }
    }
}
