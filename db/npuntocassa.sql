-- Central database of the chain.
CREATE DATABASE IF NOT EXISTS npuntocassa CHARACTER SET utf8;
USE npuntocassa;

CREATE TABLE daticentri (numcodice INT PRIMARY KEY, nomecentro VARCHAR(100), ragionesociale VARCHAR(100),
  nomedb VARCHAR(64), iplocal VARCHAR(100), ipremoto VARCHAR(100), online INT DEFAULT 0,
  ultima_sincro DATETIME NULL, ultima_sincro_server DATETIME NULL);
CREATE TABLE tabella_orari_negozi (codice_pdv INT, day INT, start1 TIME, close1 TIME, start2 TIME, close2 TIME);
CREATE TABLE contatti (id INT, idcentro INT, nome VARCHAR(100), cognome VARCHAR(100), cf VARCHAR(16), pi VARCHAR(11),
  cellulare VARCHAR(20), email VARCHAR(100), fidelity_card VARCHAR(20), abilita_sms INT DEFAULT 0, abilita_mail INT DEFAULT 0,
  data_ricontatto DATE NULL, note TEXT, stato_privacy INT DEFAULT 0, data_privacy DATE NULL, whatsapp_id VARCHAR(50),
  PRIMARY KEY (id, idcentro));
CREATE TABLE prenotazione_imei (id INT AUTO_INCREMENT PRIMARY KEY, data_prenotazione DATETIME, imei_prenotato VARCHAR(20),
  idcentro_prenota INT, idoperatore_prenota INT, idcentro_destinazione INT, codice VARCHAR(50), operatore VARCHAR(100),
  id_tr VARCHAR(20), prenotazione_sbloccata INT DEFAULT 0, data_sblocco DATETIME NULL, idoperatore_sblocca INT,
  operatore_sblocca VARCHAR(100));
CREATE TABLE fatture_jit (id INT, idcentro INT, idcentro_emittente INT, data DATE, numero VARCHAR(20), totale DECIMAL(10,2),
  pdf VARCHAR(255));
CREATE TABLE log_fatturazione (idcarscar INT, idcentro INT, nome_file_generato VARCHAR(255), nome_file_aruba VARCHAR(255));
CREATE TABLE sql_remoti (id INT AUTO_INCREMENT PRIMARY KEY, ip VARCHAR(100), istruzione TEXT, data DATETIME);
CREATE TABLE giftcard (id VARCHAR(30) PRIMARY KEY, idcentro INT, codice VARCHAR(50), valore DECIMAL(10,2), attiva INT DEFAULT 0,
  data_carico DATETIME, idoperatore INT, operatore VARCHAR(100), id_vendita INT, idcentro_vendita INT, data_attivazione DATETIME NULL,
  idoperatore_annulla INT, operatore_annulla VARCHAR(100), data_annullamento DATETIME NULL);
CREATE TABLE giftcard_movimenti (id INT AUTO_INCREMENT PRIMARY KEY, idgiftcard VARCHAR(30), data DATETIME, importo DECIMAL(10,2),
  idcentro INT, id_vendita INT);
CREATE TABLE storico_contatti (idcontatto INT, idcentro_contatto INT, data DATETIME, idcentro INT, operatore VARCHAR(100), descrizione TEXT);
CREATE TABLE promozioni (id INT PRIMARY KEY, descrizione VARCHAR(200), dal DATE, al DATE);
CREATE TABLE promozioni_contatti (idpromozione INT, idcontatto INT, idcentro_contatto INT);
CREATE TABLE liste_contatti (id INT PRIMARY KEY, descrizione VARCHAR(200), data DATE);
CREATE TABLE liste_contatti_estratti (idlista INT, idcontatto INT, idcentro_contatto INT);
CREATE TABLE fidelity (numero INT AUTO_INCREMENT PRIMARY KEY, data DATETIME);
CREATE TABLE operatori (id INT PRIMARY KEY, nome VARCHAR(100), cognome VARCHAR(100), utente VARCHAR(50), password VARCHAR(100));
CREATE TABLE operatori_reti (idoperatore INT, ragionesociale VARCHAR(100));
CREATE TABLE appuntamenti (id INT AUTO_INCREMENT PRIMARY KEY, idcentro INT, data DATETIME, idcontatto INT, idcentro_contatto INT,
  lavorato INT DEFAULT 0, note TEXT);
CREATE TABLE richieste_trasferimento (id INT, idcentro INT, idcentro_destinazione INT, data DATETIME, stato INT DEFAULT 0, note TEXT,
  idoperatore_lavora INT, operatore_lavora VARCHAR(100), data_lavorazione DATETIME NULL, PRIMARY KEY (id, idcentro));
CREATE TABLE richieste_trasferimento_righe (idrichiesta INT, idcentro INT, codice VARCHAR(50), quantita INT);
CREATE TABLE salvadanai (id INT PRIMARY KEY, descrizione VARCHAR(200), idcentro INT, codice VARCHAR(50), premio DECIMAL(10,2), dal DATE, al DATE);
CREATE TABLE premi (id INT PRIMARY KEY, codice VARCHAR(50), descrizione VARCHAR(200), tipo_soglia VARCHAR(5), soglia DECIMAL(10,2),
  premio DECIMAL(10,2), dal DATE, al DATE);
