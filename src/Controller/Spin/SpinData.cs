using App.Controller.Items;

namespace App.Controller.Spin
{
    /// <summary>
    /// A prize of the slot machine: Count of Item, dropping with DropChance (0 to 1).
    /// </summary>
    public class SpinData
    {
        public int Id = 0;
        public ItemData Item = null;
        public int Count = 0;
        public float DropChance = 0f;
    }
}
