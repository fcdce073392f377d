/*
 * One inbox entry, either a server letter identified by Id or a social request wrapped in
 * SocialData. LettType decides which path LettersController takes on accept and cancel. An entry
 * with Receive or ReceiveTmpl set is left out of the active list.
 */
using UnityEngine;

namespace App.Controller.Letters
{
    public class LetterData
    {
        public enum LetterType
        {
            Server,
            Social
        }

        public int Id = 0;

        public string Uid = string.Empty;
        public string Name = string.Empty;
        public string Photo = string.Empty;
        public string Face = string.Empty;
        public string Info = string.Empty;

        public string Type = string.Empty;
        public string Action = string.Empty;

        public int Subtype = 0;

        public bool Receive = false;
        public bool ReceiveTmpl = false;

        public LetterType LettType = LetterType.Server;

        public Assets.Scripts.Social.SocialRequestData SocialData = null;

        public LetterData()
        {
        }
    }
}
