/*
 * Plain pair of an integer Time and an integer Price.
 */
using App.Data;
using UnityEngine;

namespace App.Controller.Currency
{
    public class AcceleratePriceData
    {
        public int Time;
        public int Price;
    }
}
