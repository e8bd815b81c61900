using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class contatti
    {
        public contatti(string ip) { throw new NotImplementedException(); }
        public bool aggiorna_contatto(string id, string idcentro, string cf, string nome, string cognome, string cell, string email, int abilita_sms, int abilita_mail, string data_ricontatto, string note, int stato_privacy, string data_privacy) { throw new NotImplementedException(); }
        public DataTable dammi_vendite_contatto(string idcontatto, string idcentro_contatto, string numtel) { throw new NotImplementedException(); }
        public DataTable dammi_storico_contatto(string idcontatto, string idcentro_contatto) { throw new NotImplementedException(); }
    }
}
