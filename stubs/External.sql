-- The external stand-in database: what ISOR keeps of beneficial owners and the CRM's records.
CREATE TABLE BeneficialOwner (
    SubjectId INTEGER NOT NULL,
    Source TEXT NOT NULL,
    PartyId INTEGER NOT NULL,
    Name TEXT NOT NULL,
    Ident TEXT
);

CREATE TABLE CrmRecord (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    IdentifierCode TEXT NOT NULL,
    Identifier TEXT NOT NULL,
    Name TEXT NOT NULL,
    Status TEXT
);

CREATE TABLE CrmRecordAttribute (
    RecordId INTEGER NOT NULL REFERENCES CrmRecord(Id),
    AttributeCode TEXT NOT NULL,
    Value TEXT NOT NULL
);
