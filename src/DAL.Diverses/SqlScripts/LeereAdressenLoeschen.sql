-- Löscht die Adressen, deren Felder alle leer sind (außer der leeren Adresse mit der ID 0)
DELETE FROM $ADRESSEN$
	WHERE Matchcode = '' AND Titel = '' AND Anrede = '' AND Zuname = '' AND Vorname = ''
	AND Strasse = '' AND Land = '' AND PLZ = '' AND Ort = '' AND Name2 = '' AND Name3 = ''
	AND ID <> '00000000-0000-0000-0000-000000000000'
