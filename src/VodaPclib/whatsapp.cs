using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class whatsapp
    {
        public whatsapp(string porta, string host) { throw new NotImplementedException(); }
        public bool aggiorna_id(string password, string old_id, string new_id) { throw new NotImplementedException(); }
    }
}
