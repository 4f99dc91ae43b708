-- GalleLin: Stammtabellen der Datenbank GalleLin (Version, Benutzer, Firmen).
-- Die Tabellen der Firmen legt das Datenbankupdate des Programms an (Version 13.2.30 ist älter als das Programm).
CREATE TABLE VERSION ([Major] int NOT NULL, [Minor] int NOT NULL, [Build] int NOT NULL, [Datum] datetime NOT NULL);
INSERT INTO VERSION ([Major], [Minor], [Build], [Datum]) VALUES (13, 2, 30, '2025-06-30T00:00:00');

CREATE TABLE BENUTZER ([ID] uniqueidentifier NOT NULL PRIMARY KEY, [Benutzername] nvarchar(50) NOT NULL, [Passwort] nvarchar(50) NOT NULL);
INSERT INTO BENUTZER ([ID], [Benutzername], [Passwort]) VALUES ('00000000-0000-0000-0000-000000000001', 'Administrator', 'admin');
INSERT INTO BENUTZER ([ID], [Benutzername], [Passwort]) VALUES ('00000000-0000-0000-0000-000000000002', 'Schmidt', 'schmidt');
INSERT INTO BENUTZER ([ID], [Benutzername], [Passwort]) VALUES ('00000000-0000-0000-0000-000000000003', 'Weber', 'weber');

CREATE TABLE FIRMEN ([ID] uniqueidentifier NOT NULL PRIMARY KEY, [Firmenname] nvarchar(100) NOT NULL, [TabellenPräfix] nvarchar(20) NOT NULL,
	[Adresstabelle] nvarchar(50) NOT NULL, [Artikeltabelle] nvarchar(50) NOT NULL, [Konstantentabelle] nvarchar(50) NOT NULL, [Textbausteintabelle] nvarchar(50) NOT NULL);
INSERT INTO FIRMEN ([ID], [Firmenname], [TabellenPräfix], [Adresstabelle], [Artikeltabelle], [Konstantentabelle], [Textbausteintabelle])
	VALUES ('00000000-0000-0000-0000-000000000101', 'Muster GmbH', 'F01_', 'F01_ADRESSEN', 'F01_ARTIKEL', 'F01_KONSTANTEN', 'F01_TEXTBAUSTEINE');
