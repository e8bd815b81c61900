-- Test data: two shops of two networks, each with its own database. Run from the repo root.
DROP DATABASE IF EXISTS npuntocassa;
DROP DATABASE IF EXISTS test_neg1;
DROP DATABASE IF EXISTS test_neg2;
source db/npuntocassa.sql
CREATE DATABASE test_neg1;
USE test_neg1;
source db/negozio.sql
CREATE DATABASE test_neg2;
USE test_neg2;
source db/negozio.sql

USE npuntocassa;
INSERT INTO daticentri VALUES (1, 'Negozio Uno', 'RETE A', 'test_neg1', 'localhost', 'server1', 1, now(), now()),
  (2, 'Negozio Due', 'RETE B', 'test_neg2', 'localhost', 'server2', 1, now(), now());
INSERT INTO contatti (id, idcentro, nome, cognome, cf, cellulare, email, fidelity_card, whatsapp_id) VALUES
  (1, 1, 'Mario', 'Rossi', 'RSSMRA80A01H501U', '3331112222', 'mario@example.org', 'TF100', 'wa-old'),
  (2, 2, 'Anna', 'Bianchi', 'BNCNNA85B41F205X', '3334445555', 'anna@example.org', 'TF200', NULL);
INSERT INTO log_fatturazione VALUES (10, 1, 'IT0001_00010.xml', ''), (11, 1, '', '');

INSERT INTO test_neg1.articolo VALUES ('TEL1', 'Telefono Uno', '22', '22', 299.00, '1', 'TELEFONI', '1'),
  ('GIFT50', 'Gift card 50', '0', '0', 50.00, '9', 'GIFT', '0');
INSERT INTO test_neg1.magazzino VALUES ('TEL1', 2, 1);
INSERT INTO test_neg1.imei_caricati (imei, codice, stato, data_primoacquisto, mag_primoacquisto) VALUES
  ('350000000000011', 'TEL1', 1, '2026-01-10', 'Negozio Uno'), ('350000000000012', 'TEL1', 1, NULL, 'Negozio Uno'),
  ('350000000000013', 'TEL2', 1, NULL, 'Negozio Uno');
INSERT INTO test_neg1.imei_vodafone_aggiunti VALUES ('350000000000099', 'TEL1', '2026-03-01 10:00:00', '2026-03-02 08:00:00');
INSERT INTO test_neg2.articolo VALUES ('TEL1', 'Telefono Uno', '22', '22', 299.00, '1', 'TELEFONI', '1');
INSERT INTO test_neg2.magazzino VALUES ('TEL1', 1, 0);
INSERT INTO test_neg2.imei_caricati (imei, codice, stato) VALUES ('350000000000021', 'TEL1', 1), ('350000000000022', 'TEL2', 1);
INSERT INTO test_neg1.articolo VALUES ('ACC1', 'Cover', '22', '22', 19.90, '2', 'ACCESSORI', '0');
INSERT INTO test_neg1.magazzino VALUES ('ACC1', 5, 0);
INSERT INTO test_neg2.magazzino VALUES ('ACC1', 4, 0);
INSERT INTO test_neg1.vendite (id, riga, data, idoperatore, operatore, codice, imei, quantita, prezzo, tipologia) VALUES
  (9, 1, '2026-01-05 10:00:00', 5, 'Luca', 'TEL1', '350000000000011', 1, 299, 'IMEI'),
  (9, 2, '2026-01-05 10:00:00', 5, 'Luca', 'ACC1', '', 1, 19.90, 'APP');
INSERT INTO test_neg1.vendite VALUES
  (1, 1, now(), 5, 'Luca', 'TEL1', '350000000000011', 1, 299.00, 'TELEFONIA', 'IMEI', 1, 1, '3331112222', 'CONTANTI', 'SC', '22'),
  (1, 2, now(), 5, 'Luca', 'ACC1', '', 1, 19.90, 'ACCESSORI', 'APP', 1, 1, '3331112222', 'CONTANTI', 'SC', '22'),
  (2, 1, now(), 6, 'Sara', 'ACC1', '', 2, 19.90, 'ACCESSORI', 'APP', NULL, NULL, '', 'POS', 'SC', '22');
INSERT INTO test_neg2.vendite VALUES
  (1, 1, now(), 8, 'Marco', 'ACC1', '', 1, 19.90, 'ACCESSORI', 'APP', 1, 1, '3331112222', 'POS', 'SC', '22');
INSERT INTO storico_contatti VALUES (1, 1, '2026-12-01 10:00:00', 1, 'Luca', 'Chiamata'), (1, 1, '2026-12-10 10:00:00', 1, 'Sara', 'Visita');
INSERT INTO promozioni VALUES (1, 'Promo attiva', curdate() - interval 1 day, curdate() + interval 10 day), (2, 'Promo scaduta', '2025-01-01', '2025-02-01');
INSERT INTO promozioni_contatti VALUES (1, 1, 1), (2, 1, 1);
INSERT INTO liste_contatti VALUES (1, 'Scaduti dicembre', '2026-12-01');
INSERT INTO liste_contatti_estratti VALUES (1, 1, 1), (1, 2, 2);
INSERT INTO operatori VALUES (5, 'Luca', 'Verdi', 'luca', 'pwd1'), (6, 'Sara', 'Neri', 'sara', 'pwd2');
INSERT INTO operatori_reti VALUES (5, 'RETE A'), (6, 'RETE A'), (6, 'RETE B');
INSERT INTO appuntamenti (idcentro, data, idcontatto, idcentro_contatto, lavorato, note) VALUES
  (1, curdate() + interval 10 hour, 1, 1, 0, 'richiamare'), (1, curdate() + interval 11 hour, 2, 2, 0, 'preventivo'),
  (1, curdate() + interval 12 hour, 2, 2, 1, 'fatto'), (1, '2026-01-01 10:00:00', 1, 1, 0, 'vecchio'), (2, curdate(), 1, 1, 0, 'altro negozio');
INSERT INTO richieste_trasferimento (id, idcentro, idcentro_destinazione, data, stato) VALUES
  (1, 1, 2, now(), 0), (2, 2, 2, now(), 0), (3, 1, 2, now(), 1), (4, 1, 2, now(), 0);
INSERT INTO richieste_trasferimento_righe VALUES (1, 1, 'TEL1', 1), (1, 1, 'GIFT50', 2);
INSERT INTO salvadanai VALUES (1, 'Cover natale', 1, 'ACC1', 2.00, curdate() - interval 5 day, curdate() + interval 5 day),
  (2, 'Cover novembre', 1, 'ACC1', 1.00, '2026-11-01', curdate() - interval 1 day);
INSERT INTO premi VALUES (1, 'IMEI', 'Telefoni', 'Q', 1, 50.00, curdate() - interval 10 day, curdate() + interval 10 day),
  (2, 'APP', 'App a periodo', 'A', 3, 30.00, curdate() - interval 10 day, curdate() + interval 10 day),
  (3, 'APP', 'Scaduto', 'Q', 1, 10.00, '2025-01-01', '2025-12-31');
INSERT INTO fatture_jit VALUES (1, 1, 2, curdate(), 'J1', 100.00, ''), (2, 1, 1, curdate(), 'J2', 80.00, ''),
  (3, 1, 2, '2025-01-01', 'J3', 60.00, ''), (4, 2, 1, curdate(), 'J4', 40.00, '');
