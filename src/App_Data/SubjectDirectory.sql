-- The work database of the subject directory: schema and codebooks.
CREATE TABLE SubjectType (
    Code TEXT PRIMARY KEY,
    Name TEXT NOT NULL,
    IsValid INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE AttributeCategory (
    Id INTEGER PRIMARY KEY,
    Code TEXT NOT NULL UNIQUE,
    Name TEXT NOT NULL
);

CREATE TABLE Attribute (
    Id INTEGER PRIMARY KEY,
    Code TEXT NOT NULL UNIQUE,
    Name TEXT NOT NULL,
    CategoryId INTEGER NOT NULL REFERENCES AttributeCategory(Id),
    ValidatorRegex TEXT NOT NULL,
    IsValid INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE Subject (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Code TEXT,
    Name TEXT,
    Status TEXT,
    StatusDate TEXT,
    SubjectTypeCode TEXT REFERENCES SubjectType(Code)
);

CREATE TABLE SubjectAttribute (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    SubjectId INTEGER NOT NULL REFERENCES Subject(Id),
    AttributeId INTEGER NOT NULL REFERENCES Attribute(Id),
    Value TEXT NOT NULL,
    IsValid INTEGER NOT NULL DEFAULT 1,
    ValidTo TEXT
);

CREATE TABLE Country (Code TEXT PRIMARY KEY, Name TEXT NOT NULL, IsValid INTEGER NOT NULL DEFAULT 1);
CREATE TABLE CreditRiskStatus (Code TEXT PRIMARY KEY, Name TEXT NOT NULL, IsValid INTEGER NOT NULL DEFAULT 1);
CREATE TABLE LegalForm (Code TEXT PRIMARY KEY, Name TEXT NOT NULL, IsValid INTEGER NOT NULL DEFAULT 1);
CREATE TABLE RegistrationCourt (Code TEXT PRIMARY KEY, Name TEXT NOT NULL, IsValid INTEGER NOT NULL DEFAULT 1);

-- A subject is known to an external system by its identifier attribute "SubjectIdentifier.<Code>".
CREATE TABLE ExternalSystem (Code TEXT PRIMARY KEY, Name TEXT NOT NULL);

INSERT INTO SubjectType (Code, Name) VALUES
    ('Bank', 'Banka'),
    ('LocalPO', 'Tuzemská právnická osoba'),
    ('ForeignPO', 'Zahraniční právnická osoba'),
    ('LocalFO', 'Tuzemská fyzická osoba'),
    ('ForeignFO', 'Zahraniční fyzická osoba'),
    ('Unknown', 'Neznámý');

INSERT INTO AttributeCategory (Id, Code, Name) VALUES
    (1, 'SubjectIdentifier', 'Identifikátory'),
    (2, 'General', 'Obecné');

INSERT INTO Attribute (Code, Name, CategoryId, ValidatorRegex) VALUES
    ('SubjectIdentifier.SIEBEL', 'SIEBEL', 1, '^\d-[A-Z0-9]{3,12}$'),
    ('SubjectIdentifier.TIGER', 'TIGER', 1, '^\d{1,10}$'),
    ('SubjectIdentifier.ISOR', 'ISOR', 1, '^\d{1,10}$'),
    ('RC', 'Rodné číslo', 2, '^\d{6}/\d{3,4}$'),
    ('IC', 'IČ', 2, '^\d{8}$'),
    ('BirthDate', 'Datum narození', 2, '^\d{1,2}\.\d{1,2}\.\d{4}$'),
    ('Tradename', 'Obchodní firma', 2, '^.+$'),
    ('LegalForm', 'Právní forma', 2, '^.+$'),
    ('CompanyRegister.RegistrationCourt', 'Rejstříkový soud', 2, '^.+$'),
    ('CompanyRegister.RegistrationFileCover', 'Spisová značka', 2, '^.+$'),
    ('Surname', 'Příjmení', 2, '^.+$'),
    ('Forename', 'Jméno', 2, '^.+$'),
    ('TitleBefore', 'Titul před', 2, '^.+$'),
    ('TitleAfter', 'Titul za', 2, '^.+$'),
    ('Sex', 'Pohlaví', 2, '^.+$'),
    ('BirthPlace', 'Místo narození', 2, '^.+$'),
    ('Country', 'Stát', 2, '^.+$'),
    ('Segment', 'Segment', 2, '^.+$'),
    ('Subsegment', 'Subsegment', 2, '^.+$'),
    ('Rating.RatingModel', 'Ratingový model', 2, '^.+$'),
    ('Rating.ApprovedRating', 'Schválený rating', 2, '^.+$'),
    ('Rating.ApprovalDate', 'Datum schválení ratingu', 2, '^.+$'),
    ('CustomerType', 'Typ klienta', 2, '^.+$'),
    ('LEI', 'LEI', 2, '^.+$'),
    ('PrefferedCommunication.EmailAddress', 'E-mail', 2, '^.+$'),
    ('PrefferedCommunication.LandlineNumber', 'Pevná linka', 2, '^.+$'),
    ('PrefferedCommunication.MobileNumber', 'Mobil', 2, '^.+$'),
    ('PrefferedCommunication.FaxNumber', 'Fax', 2, '^.+$'),
    ('StockExchangeListedCompany', 'Kótovaná společnost', 2, '^.+$'),
    ('ContractsRegister', 'Registr smluv', 2, '^.+$'),
    ('ShadowBankingElement', 'Stínové bankovnictví', 2, '^.+$'),
    ('PAM', 'PAM', 2, '^.+$'),
    ('PAMUnit', 'Útvar PAM', 2, '^.+$'),
    ('PAM_TORTELIX', 'PAM banky', 2, '^.+$'),
    ('GAMS', 'GAMS klient', 2, '^.+$'),
    ('CountryOfRisk', 'Země rizika', 2, '^.+$'),
    ('CreditRiskStatus', 'Stav úvěrového rizika', 2, '^.+$'),
    ('PrimaryCare.Business', 'Primární péče - obchod', 2, '^.+$'),
    ('PrimaryCare.RiskAnalyst', 'Primární péče - rizikový analytik', 2, '^.+$'),
    ('PrimaryCare.RiskManager', 'Primární péče - risk manažer', 2, '^.+$'),
    ('ResidenceAddress', 'Adresa sídla', 2, '^.+$'),
    ('IdentityDocument', 'Doklad totožnosti', 2, '^.+$');

INSERT INTO Country (Code, Name) VALUES
    ('CZ', 'Česká republika'),
    ('SK', 'Slovensko'),
    ('DE', 'Německo'),
    ('AT', 'Rakousko'),
    ('PL', 'Polsko'),
    ('GB', 'Spojené království'),
    ('US', 'Spojené státy');

INSERT INTO CreditRiskStatus (Code, Name) VALUES
    ('PERFORMING', 'Bez rizika'),
    ('WATCH', 'Sledovaný'),
    ('DEFAULT', 'V selhání');

INSERT INTO LegalForm (Code, Name) VALUES
    ('101', 'Fyzická osoba podnikající dle živnostenského zákona nezapsaná v obchodním rejstříku'),
    ('102', 'Fyzická osoba podnikající dle živnostenského zákona zapsaná v obchodním rejstříku'),
    ('103', 'Zemědělský podnikatel - fyzická osoba nezapsaná v obchodním rejstříku'),
    ('104', 'Zemědělský podnikatel - fyzická osoba zapsaná v obchodním rejstříku'),
    ('105', 'Fyzická osoba podnikající dle jiných zákonů nezapsaná v obchodním rejstříku'),
    ('106', 'Fyzická osoba podnikající dle jiných zákonů zapsaná v obchodním rejstříku'),
    ('107', 'Zahraniční fyzická osoba nezapsaná v obchodním rejstříku'),
    ('108', 'Zahraniční fyzická osoba zapsaná v obchodním rejstříku'),
    ('111', 'Veřejná obchodní společnost'),
    ('112', 'Společnost s ručením omezeným'),
    ('121', 'Akciová společnost'),
    ('205', 'Družstvo');

INSERT INTO RegistrationCourt (Code, Name) VALUES
    ('MSPH', 'Městský soud v Praze'),
    ('KSBR', 'Krajský soud v Brně'),
    ('KSOS', 'Krajský soud v Ostravě'),
    ('KSPL', 'Krajský soud v Plzni');

INSERT INTO ExternalSystem (Code, Name) VALUES
    ('SIEBEL', 'SIEBEL'),
    ('TIGER', 'TIGER'),
    ('ISOR', 'ISOR');
