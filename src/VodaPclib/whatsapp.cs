namespace VodaPclib
{
    public class whatsapp
    {
        string ip = "";

        public whatsapp(string porta, string host)
        {
            ip = host + ":" + porta;
        }

        /// <summary>
        /// Moves the contacts' WhatsApp id from old_id to new_id, given the service password.
        /// </summary>
        public bool aggiorna_id(string password, string old_id, string new_id)
        {
            if (!password.Equals("<password>")) return false;
            return DB_Utility.esegui("npuntocassa", ip, "update contatti set whatsapp_id=@new_id where whatsapp_id=@old_id", "@new_id", new_id, "@old_id", old_id) > 0;
        }
    }
}
