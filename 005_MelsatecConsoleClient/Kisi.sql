-- Schema of the console client's one table, named after the entity class Kisi; KisiID is its
-- identity key. The first people are there so that Program finds the person whose id is 3.
SET client_encoding TO 'UTF8';

CREATE TABLE Kisi (
    KisiID serial PRIMARY KEY,
    Ad varchar(50),
    Soyad varchar(50),
    TelNo varchar(20)
);

INSERT INTO Kisi (Ad, Soyad, TelNo) VALUES
    ('Mehmet', 'Kaya', '5550001'),
    ('Ayşe', 'Demir', '5550002'),
    ('Ali', 'Çelik', '5550003');
