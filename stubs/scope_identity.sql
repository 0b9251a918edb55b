-- Stand-in for SQL Server's built-in SCOPE_IDENTITY(), which PostgreSQL lacks: it returns the
-- last value that a sequence (a serial key's) gave in this session, so that DataContext's
-- "INSERT ...; SELECT SCOPE_IDENTITY();" batch reads back the new key.
CREATE OR REPLACE FUNCTION scope_identity() RETURNS bigint AS $$ SELECT lastval() $$ LANGUAGE sql;
