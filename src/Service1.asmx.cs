/*
 * Exposes a set of ASMX web methods that each pick a backend port from the incoming request's URL
 * and pass the call to a backend object built for that port. Every method reads
 * HttpContext.Current.Request.Url and tests the URL text for ":81", ":82", ":83" and ":84" in that
 * order, mapping them to "3307" through "3310". When none matches, most methods keep "3306", while
 * dammi_pdf_fattura_jit and get_fidelity keep an empty port. The chosen port then goes, in one of
 * several argument shapes, to SuiteMobile or to a VodaPclib class, and that object's result is
 * returned unchanged. The class has no fields; the only shared object used is
 * SuiteMobile.log_lock, held while nuovo_articolo_usato writes its file log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;

namespace WS_SERVER_CLIENTE
{
    /// <summary>
    /// Descrizione di riepilogo per Service1
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class Service1 : System.Web.Services.WebService
    {


        /// <summary>
        /// Returns the port string itself, so a client can see which mapping applies to the address
        /// it called. For example, a request made on port 83 returns "3309" and one on the default
        /// HTTP port returns "3306".
        /// </summary>
        [WebMethod]
        public string test2()
        {
           
            // Url.ToString() gives the full request URL and includes the port only when it is not
            // the scheme's default. A plain port-80 request therefore contains no ":8x" text and
            // falls through to the default.
            String url = HttpContext.Current.Request.Url.ToString();
       

            // Default used when the URL matches none of the four markers.
            String porta = "3306";
            // The tests are plain substring matches on the whole URL, checked in order and
            // stopping at the first hit. A URL on port 8181 or 810 also contains ":81" and gets
            // "3307", and ":82" appearing anywhere else in the URL would count as well.
            if (url.Contains(":81")) porta = "3307";


            else if (url.Contains(":82")) porta = "3308";


            else if (url.Contains(":83")) porta = "3309";


            else if (url.Contains(":84")) porta = "3310";



            return porta;

        }

        /// <summary>
        /// Returns a fixed reply and makes no backend call, so a successful call only shows that
        /// this service itself answers.
        /// </summary>
        [WebMethod]
        public string test_connessione()
        {

            return "OK";

        }

        #region [SCOPO: Gestione FattrureJIT]
        /// <summary>
        /// Returns the invoice document bytes produced by SuiteMobile.dammi_pdf_fattura_jit for the
        /// given id and centre.
        /// </summary>
        [WebMethod]
        public byte[] dammi_pdf_fattura_jit(String id, String idcentro)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            // Unlike most methods here, the fallback is an empty string. A request on a port other
            // than 81–84 reaches SuiteMobile with "" as its port rather than "3306".
            String porta = "";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            // SuiteMobile takes only the bare port string; no host is passed to it.
            SuiteMobile smobile = new SuiteMobile(porta);
            return smobile.dammi_pdf_fattura_jit(id, idcentro);

        }



        #endregion

        #region [Prenotazione Imei]

        /// <summary>
        /// Delegates to Prenotazione_imei.blocca_imei with all six arguments in the same order and
        /// returns its boolean unchanged.
        /// </summary>
        [WebMethod]
        public bool blocca_imei(String idcentro_richiede, String imei, String codice, String id_operatore, String operatore, String idprenotazione)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            // A new Prenotazione_imei is built for the selected port on every call; nothing is
            // kept between requests.
            Prenotazione_imei obj = new Prenotazione_imei(porta);
            return obj.blocca_imei(idcentro_richiede, imei, codice, id_operatore, operatore,idprenotazione);

        }

        /// <summary>
        /// Counterpart of blocca_imei with the same argument list, forwarded to
        /// Prenotazione_imei.sblocca_imei.
        /// </summary>
        [WebMethod]
        public bool sblocca_imei(String idcentro_richiede, String imei, String codice, String id_operatore, String operatore,String idprenotazione)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            Prenotazione_imei obj = new Prenotazione_imei(porta);
            return obj.sblocca_imei(idcentro_richiede, imei, codice, id_operatore, operatore, idprenotazione);

        }

        /// <summary>
        /// Exposed as prenota_imei but forwards to Prenotazione_imei.avvia_prenotazione. Its last
        /// argument is the destination centre, where blocca_imei and sblocca_imei take a booking
        /// id.
        /// </summary>
        [WebMethod]
        public int prenota_imei(String idcentro_richiede, String imei, String codice, String id_operatore, String operatore, String idcentro_destinazione)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            Prenotazione_imei obj = new Prenotazione_imei(porta);
            return obj.avvia_prenotazione(idcentro_richiede, imei, codice, id_operatore, operatore,idcentro_destinazione);

        }

        /// <summary>
        /// Forwards the article list and the other seven values to
        /// Prenotazione_imei.trasferimento_Vendita_altropdv and returns its integer result. The
        /// list arrives as a SOAP array and is passed on as received.
        /// </summary>
        [WebMethod]
        public int trasferimento_vendita_altropdv(String id, String idcentro, List<String> elenco_articoli, String idcentro_altropdv, String id_operatore, String operatore, String codice_iva, String tipodoc)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            Prenotazione_imei obj = new Prenotazione_imei(porta);
            return obj.trasferimento_Vendita_altropdv(id, idcentro, elenco_articoli, idcentro_altropdv, id_operatore, operatore,codice_iva, tipodoc);

        }

        #endregion

        #region [Funzioni Centralizzate]

        /// <summary>
        /// Passes one article code, plus the caller's pv bytes untouched, to
        /// SuiteMobile.dammi_dispo_articolo. Note that the web method name and the backend method
        /// name differ.
        /// </summary>
        [WebMethod]
        public byte[] dammi_dispo_centri(string codice, byte[] pv)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile sm = new SuiteMobile(porta);
            return sm.dammi_dispo_articolo(codice, pv);




        }

        /// <summary>
        /// Multi-code variant of dammi_dispo_centri: forwards the list of codes and the same pv
        /// bytes to SuiteMobile.dammi_dispo_articoli.
        /// </summary>
        [WebMethod]
        public byte[] dammi_dispo_centri_articoli(List<String> codici, byte[] pv)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile sm = new SuiteMobile(porta);
            return sm.dammi_dispo_articoli(codici, pv);




        }



        #endregion

        #region [Appuntamenti]

        /// <summary>
        /// Forwards the phone number, tax code and starting centre to
        /// SuiteMobile.dammi_contatti_centralizzati and returns the bytes it produces.
        /// </summary>
        [WebMethod]
        public byte[] dammi_contatti(String numtelefono, String codicefiscale,int idcentro_partenza)
        {


            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile sm = new SuiteMobile(porta);
            return sm.dammi_contatti_centralizzati(numtelefono, codicefiscale,idcentro_partenza);




        }

        /// <summary>
        /// Passes all thirteen contact fields, in order, to VodaPclib.contatti.aggiorna_contatto.
        /// Dates travel as strings and the two enable flags and the privacy state as ints, with no
        /// conversion here.
        /// </summary>
        [WebMethod]
        public bool aggiorna_contatto(String id, String idcentro, String cf, String nome, String cognome, String cell, String email, int abilita_sms, int abilita_mail, String data_ricontatto, String note, int stato_privacy, String data_privacy)
        {


            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            // VodaPclib.contatti takes host and port as one "localhost:port" string, e.g.
            // "localhost:3308" for a port-82 request, whereas SuiteMobile takes only the port.
            VodaPclib.contatti contatti = new VodaPclib.contatti("localhost:" + porta);
            return contatti.aggiorna_contatto(id, idcentro, cf, nome, cognome, cell, email, abilita_sms, abilita_mail, data_ricontatto, note, stato_privacy, data_privacy);




        }
        /// <summary>
        /// Returns the bytes for one contact from SuiteMobile.dammi_contatto.
        /// </summary>
        [WebMethod]
        public byte[] dammi_contatto(String id, String idcentro)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile ws = new SuiteMobile(porta);
            return ws.dammi_contatto(id, idcentro);
        }

        #endregion

        #region [Target]

        /// <summary>
        /// Forwards the period, the target identifiers and the operator to
        /// SuiteMobile.dammi_avanzamento_target, with the avanzamento_dipendenti flag passed
        /// straight through.
        /// </summary>
        [WebMethod]
        public byte[] dammi_avanzamento_target_sudata(String magazzino, String dal, String al, String id_target, String codice_target, String inizio_target, String fine_target, String idoperatore, bool avanzamento_dipendenti)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";


            SuiteMobile ws = new SuiteMobile(porta);

            return ws.dammi_avanzamento_target(magazzino, dal, al, id_target, codice_target, inizio_target, fine_target, idoperatore, avanzamento_dipendenti);

        }



        #endregion

        #region [VENDISTE CON POS]

        /// <summary>
        /// Returns the DataSet built by SuiteMobile.dammi_vendite_estese for the given date, centre
        /// and operator.
        /// </summary>
        [WebMethod]
        public System.Data.DataSet dammi_vendite_estese(String data, int idcentro, String idoperatore)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile ws = new SuiteMobile(porta);
            return ws.dammi_vendite_estese(data, idcentro, idoperatore);

        }

        #endregion


        #region [Contatti - Appuntamenti]
        /// <summary>
        /// Forwards the appointment query to VodaPclib.Suitemobile_APP, whose constructor takes
        /// host and port as two separate arguments.
        /// </summary>
        [WebMethod]
        public System.Data.DataTable dammi_appuntamenti_negozio(String idCentro, String dal, String al, String idcontatto, String idcentro_contatto,int lavorati)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";



            VodaPclib.Suitemobile_APP ws = new VodaPclib.Suitemobile_APP("localhost",porta);
            return ws.dammi_appuntamenti_negozio(idCentro, dal, al, idcontatto, idcentro_contatto,lavorati);




        }

        /// <summary>
        /// Forwards the old and new operator ids and names, plus the operator making the change, to
        /// SuiteMobile.modifica_operatore and returns its string reply.
        /// </summary>
        [WebMethod]
        public String modifica_operatore(String id, String idcentro, String idoperatore_vecchio, String idoperatore_nuovo, String operatore_vecchio, String operatore_nuovo, String idoperatore_modifica, String operatore_modifica)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";



            SuiteMobile sm = new SuiteMobile(porta);
            return sm.modifica_operatore(id, idcentro, idoperatore_vecchio, idoperatore_nuovo, operatore_vecchio, operatore_nuovo, idoperatore_modifica, operatore_modifica);



        }


        #endregion

        #region [GESTIONAE SALVADANAI]
        /// <summary>
        /// Returns the bytes from SuiteMobile.dammi_salvadanai_dipendente, forwarding attivioggi
        /// unchanged. The web method and backend method names differ.
        /// </summary>
        [WebMethod]

        public Byte[] dammi_salvadanai_davisualizzare(int codicemagazzino, int id_operatore, String dal, String al, Boolean attivioggi)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";



            SuiteMobile sm = new SuiteMobile(porta);

            Byte[] ret = sm.dammi_salvadanai_dipendente(codicemagazzino, id_operatore, dal, al, attivioggi);

            return ret;




        }
        #endregion



        #region [Gestione Imei Arrivati Trasferimenti 15/09/2018]
        /// <summary>
        /// Returns the bytes for an order's transfer IMEI data from
        /// SuiteMobile.dammi_imei_trasferimento.
        /// </summary>
        [WebMethod]
        public Byte[] dammi_imei_trasferimento(String idordine, String idcentro_ordine)
        {
            
            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";



            SuiteMobile sm = new SuiteMobile(porta);

            Byte[] ret = sm.dammi_imei_trasferimento(idordine, idcentro_ordine);

            return ret;



        }
        #endregion


        #region [Recupero Contatti Lista Scaduti 18/09/2018]
        /// <summary>
        /// idlista arrives as a string and is converted to an int just before the backend call.
        /// </summary>
        [WebMethod]
        public System.Data.DataTable dammi_contatti_lista(String password, String idlista)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";



            SuiteMobile sm = new SuiteMobile(porta);
            // Convert.ToInt32 throws FormatException for non-numeric text and OverflowException
            // for values outside the int range. It returns 0 for null, so a missing idlista
            // reaches the backend as list 0.
            return sm.dammi_contatti_lista(password,Convert.ToInt32(idlista));

        }


        #endregion




        #region [Gestines Articolo Usato]

        /// <summary>
        /// Writes one log line and then delegates to SuiteMobile.salva_nuovo_articolo_usato, which
        /// receives the password and the article data unchanged.
        /// </summary>
        [WebMethod]
        public int nuovo_articolo_usato(String password, String idcentro, String codart, String descrizione, String iva_a, String iva_v, Double prezzo, String idgruppo, String gruppo, String con_imei)
        {


            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";

            // Locking on SuiteMobile.log_lock serialises concurrent requests that append to the
            // same file. Without it, a second StreamWriter opening the file while the first holds
            // it would get an IOException. The writer opens in append mode and is disposed after
            // each line, which holds "1 - ", the current time, the port, the article code and the
            // description.
            lock (SuiteMobile.log_lock)
                using (System.IO.StreamWriter fileLog = new System.IO.StreamWriter("c:\\tordevan\\ws_server\\logws.txt", true))
                    fileLog.WriteLine("1 - " + DateTime.Now.ToString() + " " + porta + " " + codart + " " + descrizione);



            // The article is saved only after the log line is written, so an exception while
            // logging stops the save.
            SuiteMobile sm = new SuiteMobile(porta);
            return sm.salva_nuovo_articolo_usato(password, idcentro, codart, descrizione, iva_a, iva_v, prezzo, idgruppo, gruppo, con_imei);


        }

        /// <summary>
        /// The web method name ends in "aggiunt" while the backend call is dammi_imei_aggiunti;
        /// callers must use the web method name exactly as written.
        /// </summary>
        [WebMethod]
        public System.Data.DataTable dammi_imei_aggiunt(String idcentro)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";



            SuiteMobile sm = new SuiteMobile(porta);
            return sm.dammi_imei_aggiunti(idcentro);


        }

        #endregion

        #region [Gestione Contatti 22/09/2018 - Storico Vendite]

        /// <summary>
        /// Forwards the contact id, centre and phone number to
        /// VodaPclib.contatti.dammi_vendite_contatto, using the combined "localhost:port" host
        /// string.
        /// </summary>
        [WebMethod]
        public System.Data.DataTable dammi_vendite_contatto(String idcontatto,String idcentro_contatto,String numtel)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";



            VodaPclib.contatti contatti = new VodaPclib.contatti("localhost:" + porta);
            return contatti.dammi_vendite_contatto(idcontatto, idcentro_contatto, numtel);


        }

        /// <summary>
        /// Unlike most methods here, this one checks the password itself before reaching the
        /// backend.
        /// </summary>
        [WebMethod]
        public System.Data.DataTable dammi_storico_contatto(String password, String idcontatto,String idcentro_contatto)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";

            // Equals is an exact, case-sensitive comparison. A non-matching password returns a new
            // empty DataTable rather than an error, and a null password throws
            // NullReferenceException before any lookup.
            if (password.Equals("YOUR_SERVICE_PASSWORD")) return new VodaPclib.contatti("localhost:" + porta).dammi_storico_contatto(idcontatto, idcentro_contatto);
            else return new System.Data.DataTable();

        }

        #endregion

        #region [Gestione Dashbboard v2.0 - 22/09/2018]

        /// <summary>
        /// The password is passed to SuiteMobile.dammi_dashboard_auto without any check in this
        /// method.
        /// </summary>
        [WebMethod]
        public System.Data.DataTable dammi_dashboard_auto(String password)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile sm = new SuiteMobile(porta);
            return sm.dammi_dashboard_auto(password);



        }

        #endregion

        #region [Gestione Promozioni per Cliente 01/10/2018]
        /// <summary>
        /// Builds VodaPclib.promozioni with the combined host string and two null arguments. It
        /// then asks for the contact's active promotions with the three trailing arguments set to
        /// empty strings.
        /// </summary>
        [WebMethod]
        public System.Data.DataTable dammi_promo_attivecontatto(String idcontatto, String idcentro_contatto)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";



            VodaPclib.promozioni promo = new VodaPclib.promozioni("localhost:" + porta, null, null);
            return promo.dammi_promozioniattive_cliente(idcontatto, idcentro_contatto, "", "", "");


        }
        /// <summary>
        /// Uses the fidelity class under VodaPclib.suitemobile_pdv, not the VodaPclib.fidelity used
        /// by get_fidelity. It is built with the combined host string and an empty second argument.
        /// </summary>
        [WebMethod]
        public System.Data.DataTable dammi_liste_contatti(String idcontatto, String idcentro_contatto)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";


            VodaPclib.suitemobile_pdv.fidelity fedility = new VodaPclib.suitemobile_pdv.fidelity("localhost:"+porta,"");
            return fedility.get_lista_by_cliente(idcontatto, idcentro_contatto, "", "");

        }

        #endregion

        #region [VECCHIE API]

        /// <summary>
        /// Returns the VodaPclib.operatori object from Suitemobile_APP.login_operatore; as a SOAP
        /// return type it is sent to the client through XML serialisation.
        /// </summary>
        [WebMethod]
        public VodaPclib.operatori login(string user, string password)
        {

           String url = HttpContext.Current.Request.Url.ToString();
           
           String porta = "3306";
           if (url.Contains(":81")) porta = "3307";

           else if (url.Contains(":82")) porta = "3308";

           else if (url.Contains(":83")) porta = "3309";

           else if (url.Contains(":84")) porta = "3310";


            VodaPclib.Suitemobile_APP ws = new VodaPclib.Suitemobile_APP("localhost", porta);
            return ws.login_operatore(user, password);

          
         }

        


        /// <summary>
        /// Same body as login: identical port selection and the same backend call, so both web
        /// methods give the same result for the same input.
        /// </summary>
        [WebMethod]
        public VodaPclib.operatori login_new2(string user, string password)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";
        


            VodaPclib.Suitemobile_APP ws = new VodaPclib.Suitemobile_APP("localhost", porta);
            return ws.login_operatore(user, password);


        }


        /// <summary>
        /// Checks the password before reading the request URL; a mismatch returns the literal "PWD"
        /// instead of card data.
        /// </summary>
        [WebMethod]
        public String get_fidelity(String password)
        {
            
            if (password.Equals("YOUR_SERVICE_PASSWORD"))
            {
                String whost = "localhost";
                String url = HttpContext.Current.Request.Url.ToString();
                // Empty fallback: with no port marker the host stays plain "localhost". Otherwise
                // it becomes "localhost:" plus the port, e.g. "localhost:3310" for a port-84
                // request.
                String porte2 = "";
                if (url.Contains(":81")) porte2 = "3307";

                else if (url.Contains(":82")) porte2 = "3308";

                else if (url.Contains(":83")) porte2 = "3309";

                else if (url.Contains(":84")) porte2 = "3310";



                if (!porte2.Equals("")) whost = "localhost:" + porte2;

                // VodaPclib.fidelity takes the host string and two null arguments, and the string
                // from dammi_fidelitycard is returned as is.
                VodaPclib.fidelity fedility = new VodaPclib.fidelity(whost, null, null);
                return fedility.dammi_fidelitycard();
            
            }
             else return "PWD";
        }

        [WebMethod]
        public System.Data.DataTable vendite(String idoperatore, String data)
        {
            // The empty table is created before the try so that the method still has a DataTable
            // to return when anything inside fails.
            System.Data.DataTable dtmazz = new System.Data.DataTable();

            // Any exception from port selection, construction or dammi_incasso is caught and
            // discarded. Callers then receive the empty table rather than a SOAP fault.
            try
            {

                String url = HttpContext.Current.Request.Url.ToString();
                
                String porta = "3306";
                if (url.Contains(":81")) porta = "3307";

                else if (url.Contains(":82")) porta = "3308";

                else if (url.Contains(":83")) porta = "3309";

                else if (url.Contains(":84")) porta = "3310";
                
                VodaPclib.Suitemobile_APP ws = new VodaPclib.Suitemobile_APP("localhost", porta);
                 dtmazz = ws.dammi_incasso(idoperatore, data);

            }
            catch (Exception)
            {


            }

            return dtmazz;

        }

        /// <summary>
        /// Forwards the date range and the pdv DataTable sent by the client to
        /// Suitemobile_APP.dammi_salvadanaivendite, and returns the DataSet unchanged.
        /// </summary>
        [WebMethod]
        public System.Data.DataSet salvadanai(String dal, String al, System.Data.DataTable pdv)
        {
            String url = HttpContext.Current.Request.Url.ToString();

            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";

            VodaPclib.Suitemobile_APP ws = new VodaPclib.Suitemobile_APP("localhost", porta);

            System.Data.DataSet ds = ws.dammi_salvadanaivendite(dal, al, pdv);
          
           
            return ds;
        }

        /// <summary>
        /// Note the argument order: the backend call takes pdv first and the date second, the
        /// reverse of this method's parameters.
        /// </summary>
        [WebMethod]
        public System.Data.DataSet vendite_classificazione(String data, System.Data.DataTable pdv)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            VodaPclib.Suitemobile_APP ws = new VodaPclib.Suitemobile_APP("localhost", porta);
            System.Data.DataSet ds = ws.dammi_incassato_negozi_perclassificazione(pdv, data);


            return ds;
        }

        /// <summary>
        /// Returns the list of points of sale for the operator from Suitemobile_APP.elenco_pdv.
        /// </summary>
        [WebMethod]
        public System.Data.DataTable elenco_negozi(String idOperatore)
        {

            String url = HttpContext.Current.Request.Url.ToString();
            
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";






            VodaPclib.Suitemobile_APP ws = new VodaPclib.Suitemobile_APP("localhost", porta);
            System.Data.DataTable ds = ws.elenco_pdv(idOperatore);


            return ds;
        }


        /// <summary>
        /// The client's pdv table is passed as both the second and the third argument of the
        /// VodaPclib.target constructor. The result is read from its target_2 property rather than
        /// from a method call.
        /// </summary>
        [WebMethod]
        public System.Data.DataTable dammi_elenco_target(System.Data.DataTable pdv)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";




            // porta always holds a value here because its default is "3306". whost therefore
            // always ends up as "localhost:" plus a port, e.g. "localhost:3306" for a port-80
            // request.
            String whost = "localhost";
            if (!porta.Equals("")) whost = whost + ":" + porta;

            VodaPclib.target target = new VodaPclib.target(whost, pdv, pdv);
           System.Data.DataTable dt= target.target_2;

            // An ASMX method cannot XML-serialise a DataTable that has no TableName, so a name is
            // set before returning.
            dt.TableName = "Target";
            return dt;
        }

        [WebMethod]
        public System.Data.DataTable dammi_jit_daaltripdv(String dal, String al, int codice_pdv)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";




            String whost = "localhost";
            if (!porta.Equals("")) whost = whost + ":" + porta;

            // Jit also takes the combined host string and two null arguments.
            VodaPclib.Jit jit = new VodaPclib.Jit(whost, null, null);
            System.Data.DataTable dt = new System.Data.DataTable();
            dt = jit.dammi_jit_daaltripdv(dal, al, codice_pdv);

            // Same TableName requirement as in dammi_elenco_target; the name is set on the table
            // returned by the backend.
            dt.TableName = "jit";
            return dt;
        }

        /// <summary>
        /// Returns the operator's transfer requests from
        /// Suitemobile_APP.dammi_richieste_trasferimento.
        /// </summary>
        [WebMethod]
        public System.Data.DataTable dammi_richiestetrasferimento(String idoperatore)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            VodaPclib.Suitemobile_APP suitemobile = new VodaPclib.Suitemobile_APP("localhost", porta);
            return suitemobile.dammi_richieste_trasferimento(idoperatore);
        }

        /// <summary>
        /// Forwards the request, the operator and both centre ids to
        /// Suitemobile_APP.dammi_dettagli_richiestatrasferimento; the backend name uses the
        /// singular "richiesta".
        /// </summary>
        [WebMethod]
        public System.Data.DataTable dammi_dettagli_richiestetrasferimento(String idrichiesta, String idoperatore, String idcentro, String idcentro_destinazione)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            VodaPclib.Suitemobile_APP suitemobile = new VodaPclib.Suitemobile_APP("localhost", porta);
            return suitemobile.dammi_dettagli_richiestatrasferimento(idrichiesta, idoperatore, idcentro, idcentro_destinazione);
        }

        /// <summary>
        /// Returns the boolean from Suitemobile_APP.sblocca_richiesta_trasferimento, with the note
        /// forwarded as given.
        /// </summary>
        [WebMethod]
        public bool sblocca_richiesta_trasferimento(String idrichiesta, String idcentro, String idoperatore, String operatore, String note)
        {
            String url = HttpContext.Current.Request.Url.ToString();

            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            VodaPclib.Suitemobile_APP suitemobile = new VodaPclib.Suitemobile_APP("localhost", porta);
            return suitemobile.sblocca_richiesta_trasferimento(idrichiesta, idcentro, idoperatore, operatore, note);
        }

        /// <summary>
        /// Returns the string reply of Suitemobile_APP.annulla_richiesta_trasferimento for the
        /// given request, centre and operator.
        /// </summary>
        [WebMethod]
        public String annulla_richiesta_trasferimento(String idrichiesta, String idcentro, String idoperatore)
        {
            String url = HttpContext.Current.Request.Url.ToString();
            
            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            VodaPclib.Suitemobile_APP suitemobile = new VodaPclib.Suitemobile_APP("localhost", porta);
            return suitemobile.annulla_richiesta_trasferimento(idrichiesta, idcentro, idoperatore);
        }

        #endregion

    #region [Gift Card - 10-02-2018]


        /// <summary>
        /// None of the gift card methods check the password here; they pass it on to SuiteMobile
        /// with the other arguments. This one returns the card balance as a decimal.
        /// </summary>
        [WebMethod]
        public decimal dammi_saldo_giftcard(String password, String idgiftcard)
        {
           
            String url = HttpContext.Current.Request.Url.ToString();

            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile sm = new SuiteMobile(porta);
            return sm.dammi_saldo_giftcard(password, idgiftcard);

           
          
        }

        /// <summary>
        /// Returns the card's movements as a DataTable from SuiteMobile.dammi_movimenti_giftcard.
        /// </summary>
        [WebMethod]
        public System.Data.DataTable dammi_movimenti_giftcard(String password, String idgiftcard)
        {

            String url = HttpContext.Current.Request.Url.ToString();

            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile sm = new SuiteMobile(porta);
            return sm.dammi_movimenti_giftcard(password, idgiftcard);

            
        }

        /// <summary>
        /// Forwards the amount and the centre to SuiteMobile.spendi_giftcard and passes back the
        /// int it returns unchanged.
        /// </summary>
        [WebMethod]
        public int spendi_giftcard(String password, String idgiftcard, decimal valore, int idcentro)
        {

            String url = HttpContext.Current.Request.Url.ToString();

            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile sm = new SuiteMobile(porta);
            return sm.spendi_giftcard(password, idgiftcard, valore, idcentro);

            
        }

        /// <summary>
        /// Forwards the gift card movement id and the sale movement id, both as ints, to
        /// SuiteMobile.aggiorna_vendita_giftcard.
        /// </summary>
        [WebMethod]
        public int aggiorna_vendita_giftcard(String password, String idgiftcard, int idmovimento_gift, int idmovimento_vendita)
        {

            String url = HttpContext.Current.Request.Url.ToString();

            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile sm = new SuiteMobile(porta);
            return sm.aggiorna_vendita_giftcard(password, idgiftcard, idmovimento_gift, idmovimento_vendita);

           
        }

        /// <summary>
        /// Forwards the sale id and the selling centre to SuiteMobile.attiva_giftcard.
        /// </summary>
        [WebMethod]
        public Boolean attiva_giftcard(String password, String idgiftcard, int id_vendita, int idcentro_vendita)
        {
            String url = HttpContext.Current.Request.Url.ToString();

            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile sm = new SuiteMobile(porta);
            return sm.attiva_giftcard(password, idgiftcard, id_vendita, idcentro_vendita);

           
        }

        /// <summary>
        /// Exposed as annulla_vendita_giftcard but calls SuiteMobile.annulla_attivazione_giftcard,
        /// passing the operator id as an int and the operator name as a string.
        /// </summary>
        [WebMethod]
        public Boolean annulla_vendita_giftcard(String password, String idgiftcard, int idoperatore, String operatore)
        {

            String url = HttpContext.Current.Request.Url.ToString();

            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile sm = new SuiteMobile(porta);
            return sm.annulla_attivazione_giftcard(password, idgiftcard, idoperatore, operatore);

           
        }

        /// <summary>
        /// Returns SuiteMobile.giftcard_vendibile's answer for the given card.
        /// </summary>
        [WebMethod]
        public Boolean giftcard_vendibile(String password, String idgiftcard)
        {
           
            String url = HttpContext.Current.Request.Url.ToString();

            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile sm = new SuiteMobile(porta);
          return sm.giftcard_vendibile(password, idgiftcard);

           
           
        }

        /// <summary>
        /// Returns the string produced by SuiteMobile.genera_giftcard for the centre, code and
        /// operator.
        /// </summary>
        [WebMethod]
        public String genera_giftcard(String password,String idcentro, String codice,String idoperatore, String operatore)
        {
            
            String url = HttpContext.Current.Request.Url.ToString();

            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile sm = new SuiteMobile(porta);
            return sm.genera_giftcard(password, idcentro, codice, idoperatore, operatore);

           
           
        }
        /// <summary>
        /// Forwards the id and the centre to SuiteMobile.ripristino_credito_giftcard and returns
        /// its boolean.
        /// </summary>
        [WebMethod]
        public Boolean ripristino_credito_giftcard(String password, String idgiftcard, int id, int idcentro)
        {
            String url = HttpContext.Current.Request.Url.ToString();

            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile sm = new SuiteMobile(porta);
            return sm.ripristino_credito_giftcard(password, idgiftcard, id, idcentro);

           
        }

        #endregion

        #region [Aggiornamento Whatsapp Id 02/01/2019]
        /// <summary>
        /// Forwards the password with the old and new id to VodaPclib.whatsapp.aggiorna_id.
        /// </summary>
        [WebMethod]
        public Boolean aggiorna_whastasppid(String password, String old_id, String new_id)
        {
            
            String url = HttpContext.Current.Request.Url.ToString();

            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            // VodaPclib.whatsapp takes the port first and the host second, the reverse of
            // Suitemobile_APP's constructor order.
            VodaPclib.whatsapp whatsapp = new VodaPclib.whatsapp(porta, "localhost");
           
            return whatsapp.aggiorna_id(password, old_id, new_id);


        }

        #endregion


        #region [Gestione Fatture Elettroniche]

        /// <summary>
        /// Forwards the password, the document id and the centre to
        /// SuiteMobile.fattura_elettronica_emessa and returns its boolean.
        /// </summary>
        [WebMethod]
        public bool fatturaelettronica_emessa(String password, int id, int idcentro)
        {
            String url = HttpContext.Current.Request.Url.ToString();

            String porta = "3306";
            if (url.Contains(":81")) porta = "3307";

            else if (url.Contains(":82")) porta = "3308";

            else if (url.Contains(":83")) porta = "3309";

            else if (url.Contains(":84")) porta = "3310";





            SuiteMobile ws = new SuiteMobile(porta);
            return ws.fattura_elettronica_emessa(password, id, idcentro);

        }


        #endregion

    }




}
