/*
 * Wrapper around a list of Roster objects; the list stays null until it is assigned.
 */
using System.Collections.Generic;
using Quavilix.Sorbet.MangoModel;

namespace Quavilix.Sorbet.Model
{
    public class ListOfRosters
    {
        public List<Roster> Rosters { get; set; }
    }
}
