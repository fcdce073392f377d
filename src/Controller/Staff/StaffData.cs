namespace App.Controller.Staff
{
    /// <summary>
    /// A worker of a laboratory upgrade (user_staff): a hired friend or the free worker. A new
    /// StaffData with no Id stands for a place still to fill.
    /// </summary>
    public class StaffData
    {
        public int Id = 0;
        public string Uid = string.Empty;
        public string Name = string.Empty;
        public string Photo = string.Empty;
        public string Type = string.Empty;
        public int Subtype = 0;

        public bool IsNull()
        {
            return Id == 0;
        }
    }
}
