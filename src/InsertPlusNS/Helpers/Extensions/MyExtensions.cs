/*
 * Turns a button collection into an alphabetically sorted list of its distinct group names.
 */
using InsertPlusNS.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace InsertPlusNS.Helpers.Extensions
{
    public static class MyExtensions
    {
        public static List<string> GetUniqueButtonGroups(this ObservableCollection<IPButton> buttons)
        {
            // Grouping keeps one button per group and sorting uses the default string comparer,
            // which puts a null group first; buttons in groups B, A, B give [A, B].
            List<string> grps = buttons
                          .GroupBy(but => but.Group)
                          .Select(grp => grp.First())
                          .OrderBy(but => but.Group)
                          .ToList()
                          .Select(x => x.Group)
                          .ToList();

            List<string> returnString = new List<string>();

            foreach (var grp in grps)
            {
                // A button with no Group gives a null entry.
                returnString.Add(grp);
            }

            return returnString;
        }
    }
}
