/*
 * Data for one galaxy: its texts, image name, open flag, and its locations both as ids and as
 * LocationData. GetGalaxyData searches LocationsList.
 */
using System.Collections.Generic;

namespace App.Controller.Locations
{
    public class GalaxyData
    {
        public int Id;
        public string Title = string.Empty;
        public string Destription = string.Empty;
        public string Face = string.Empty;
        public bool IsOpen;
        public List<int> LocationsIds = new List<int>();
        public List<LocationData> LocationsList = new List<LocationData>();
    }
}
