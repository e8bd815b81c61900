-- A shop's own database (its name is daticentri.nomedb): load it into that database.
CREATE TABLE articolo (codice VARCHAR(50) PRIMARY KEY, descrizione VARCHAR(200), iva_acquisto VARCHAR(10), iva_vendita VARCHAR(10),
  prezzo DECIMAL(10,2), idgruppo VARCHAR(20), gruppo VARCHAR(100), con_imei VARCHAR(5));
CREATE TABLE magazzino (codice VARCHAR(50) PRIMARY KEY, disponibilita INT DEFAULT 0, arrivo INT DEFAULT 0);
CREATE TABLE imei_caricati (imei VARCHAR(20) PRIMARY KEY, codice VARCHAR(50), stato INT DEFAULT 1, prenotato INT DEFAULT 0,
  data_prenotazione DATETIME NULL, id_prenotazione INT DEFAULT 0, data_primoacquisto DATE NULL, mag_primoacquisto VARCHAR(100));
CREATE TABLE prenotazione_imei (id INT AUTO_INCREMENT PRIMARY KEY, data_prenotazione DATETIME, imei_prenotato VARCHAR(20),
  idcentro_prenota INT, idoperatore_prenota INT, idcentro_destinazione INT, codice VARCHAR(50), operatore VARCHAR(100),
  id_tr VARCHAR(20), prenotazione_sbloccata INT DEFAULT 0, data_sblocco DATETIME NULL, idoperatore_sblocca INT,
  operatore_sblocca VARCHAR(100));
CREATE TABLE imei_vodafone_aggiunti (imei VARCHAR(20), codice VARCHAR(50), data_vendita DATETIME, data_importazione DATETIME);
CREATE TABLE vendite (id INT, riga INT, data DATETIME, idoperatore INT, operatore VARCHAR(100), codice VARCHAR(50),
  imei VARCHAR(20), quantita INT DEFAULT 1, prezzo DECIMAL(10,2), classificazione VARCHAR(50), tipologia VARCHAR(50),
  idcontatto INT, idcentro_contatto INT, cellulare VARCHAR(20), pagamento VARCHAR(50), tipodoc VARCHAR(20),
  codice_iva VARCHAR(10), PRIMARY KEY (id, riga));
CREATE TABLE trasferimenti (id INT AUTO_INCREMENT PRIMARY KEY, data DATETIME, idcentro_destinazione INT, id_prenotazione INT);
CREATE TABLE trasferimenti_imei (idtrasferimento INT, imei VARCHAR(20), codice VARCHAR(50));
CREATE TABLE log_modifiche_operatore (idvendita INT, idoperatore_vecchio INT, operatore_vecchio VARCHAR(100), idoperatore_nuovo INT,
  operatore_nuovo VARCHAR(100), idoperatore_modifica INT, operatore_modifica VARCHAR(100), data DATETIME);
