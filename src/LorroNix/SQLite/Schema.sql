-- The device's alert database: supplied alerts, the user's own alerts, and the database version
-- kept for each device serial number and database type.
CREATE TABLE IF NOT EXISTS Alerts (skey INTEGER, lat REAL, longi REAL, type INTEGER, subtype INTEGER, active INTEGER, address TEXT, alert_value INTEGER, alert_unit TEXT, dir INTEGER, dir_range INTEGER, "range" INTEGER, user_type INTEGER);
CREATE TABLE IF NOT EXISTS AlertsUser (skey INTEGER, lat REAL, longi REAL, type INTEGER, subtype INTEGER, active INTEGER, address TEXT, alert_value INTEGER, alert_unit TEXT, dir INTEGER, dir_range INTEGER, "range" INTEGER, user_type INTEGER);
CREATE TABLE IF NOT EXISTS DBVersion (serial_number TEXT NOT NULL, db_type INTEGER NOT NULL, db_version TEXT, PRIMARY KEY (serial_number, db_type));
