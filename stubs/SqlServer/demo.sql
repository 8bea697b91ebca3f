-- Demo schema for the SQL Server stand-in, written in SQL Server's own type names.
CREATE TABLE Clients (
    Id int NOT NULL PRIMARY KEY,
    Nom nvarchar(50) NOT NULL,
    Email nvarchar(100) NULL,
    DateNaissance datetime NULL,
    Actif bit NOT NULL,
    Code uniqueidentifier NOT NULL,
    Notes ntext NULL
);

CREATE TABLE Commandes (
    Id int NOT NULL PRIMARY KEY,
    ClientId int NOT NULL REFERENCES Clients (Id),
    DateCommande datetimeoffset NOT NULL,
    Montant real NULL,
    Signature varbinary(64) NULL,
    Reference varchar(20) NULL,
    Devise char(3) NULL,
    Etat nchar(1) NULL
);
