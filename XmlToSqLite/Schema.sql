-- Schema del database energetico scritto da XmlToSqLite.InsertDataIntoSQlite e letto da UNITS.Btrx.
CREATE TABLE Zone_energetiche (
    ID INTEGER PRIMARY KEY,
    Nome TEXT,
    Tipologia INTEGER
);

CREATE TABLE Zone_acustiche (
    ID INTEGER PRIMARY KEY,
    Nome TEXT
);

CREATE TABLE Vani (
    ID INTEGER PRIMARY KEY,
    Nome TEXT,
    Sup_int REAL,
    Volume REAL,
    Altezza REAL,
    Piano INTEGER,
    ZE INTEGER,
    ID_ARCHLINE INTEGER,
    Sup_est REAL,
    ZA INTEGER,
    Sync INTEGER
);

CREATE TABLE Elementi (
    ID INTEGER PRIMARY KEY,
    Nome TEXT,
    ID_ARCHLINE INTEGER,
    Sup_int REAL,
    Sup_est REAL,
    Sup_disp REAL,
    Volume REAL,
    Volume_disp REAL,
    Disperdente INTEGER,
    [Set] TEXT,
    Spessore REAL,
    Lunghezza REAL,
    Altezza REAL,
    Compass REAL,
    Gradient REAL,
    Vano_adiacente INTEGER,
    Vano INTEGER,
    Tipo INTEGER,
    Container INTEGER,
    dim_agg_oriz REAL,
    dim_agg_vert REAL,
    dist_ostr_est REAL,
    alt_ostr_est REAL,
    alfa_vert REAL,
    alfa_oriz REAL,
    alfa_ostr REAL,
    Sync INTEGER,
    Colore INTEGER,
    Gestore_Trasmittanze TEXT,
    Nome_Trasmittanza TEXT,
    Valore_U REAL
);

CREATE TABLE Impianti_CI (
    eta_distr REAL, eta_reg REAL, eta_emiss REAL, eta_gen REAL, eta_tot REAL,
    emi_car INTEGER, emi_alt INTEGER, emi_tipo INTEGER,
    reg_sis INTEGER, reg_ap TEXT, reg_etau TEXT, reg_car INTEGER, reg_reg INTEGER,
    distr_imp INTEGER, distr_alt INTEGER, distr_isol_distr INTEGER, distr_mont INTEGER, distr_isol_cant INTEGER, distr_cor INTEGER,
    gen_gen INTEGER, F1 INTEGER, F2 INTEGER, F3 INTEGER, F4 INTEGER, F5 INTEGER, F6 INTEGER, F7 INTEGER,
    gen_fum INTEGER, Presenza INTEGER
);

CREATE TABLE Ombreggiatura_Elementi (
    ID INTEGER PRIMARY KEY
);

CREATE TABLE Caratteristiche_termofisiche (
    ID INTEGER PRIMARY KEY,
    Valore_U REAL
);
