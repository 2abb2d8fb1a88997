-- Stand-in for SQL Server's built-in functions, type conversions and catalog views, created once
-- in each PostgreSQL database that the SQL Server stand-in serves (TSql.cs rewrites around them).
CREATE EXTENSION IF NOT EXISTS citext;
CREATE SCHEMA IF NOT EXISTS sys;
CREATE SCHEMA IF NOT EXISTS tsql_is;

-- BIT columns are boolean; SQL Server assigns (Server.Casts) and compares them as 0 and 1.
CREATE OR REPLACE FUNCTION tsql_bit_eq(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 = ($2 <> 0)';
CREATE OR REPLACE FUNCTION tsql_bit_eq(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $2 = ($1 <> 0)';
CREATE OR REPLACE FUNCTION tsql_bit_ne(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 <> ($2 <> 0)';
CREATE OR REPLACE FUNCTION tsql_bit_ne(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $2 <> ($1 <> 0)';
CREATE OR REPLACE FUNCTION tsql_concat(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT $1 || $2';
-- Numbers compared with LIKE as text, as SQL Server converts them.
CREATE OR REPLACE FUNCTION tsql_like(numeric, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::text LIKE $2';
CREATE OR REPLACE FUNCTION tsql_like(numeric, numeric) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::text LIKE $2::text';
CREATE OR REPLACE FUNCTION tsql_like(uuid, uuid) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::text LIKE $2::text';
-- Text compared with a whole number: SQL Server converts the text to int (a blank text to 0).
CREATE OR REPLACE FUNCTION tsql_text_eq(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$SELECT coalesce(nullif(btrim($1), ''), '0')::integer = $2$$;
DO $$ BEGIN CREATE OPERATOR = (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = tsql_bit_eq, COMMUTATOR = =);
  EXCEPTION WHEN duplicate_function THEN NULL; END $$;
DO $$ BEGIN CREATE OPERATOR = (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = tsql_bit_eq, COMMUTATOR = =);
  EXCEPTION WHEN duplicate_function THEN NULL; END $$;
DO $$ BEGIN CREATE OPERATOR <> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = tsql_bit_ne, COMMUTATOR = <>);
  EXCEPTION WHEN duplicate_function THEN NULL; END $$;
DO $$ BEGIN CREATE OPERATOR <> (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = tsql_bit_ne, COMMUTATOR = <>);
  EXCEPTION WHEN duplicate_function THEN NULL; END $$;
-- String concatenation with +.
DO $$ BEGIN CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = tsql_concat);
  EXCEPTION WHEN duplicate_function THEN NULL; END $$;
DO $$ BEGIN CREATE OPERATOR ~~ (LEFTARG = numeric, RIGHTARG = text, FUNCTION = tsql_like);
  EXCEPTION WHEN duplicate_function THEN NULL; END $$;
DO $$ BEGIN CREATE OPERATOR ~~ (LEFTARG = numeric, RIGHTARG = numeric, FUNCTION = tsql_like);
  EXCEPTION WHEN duplicate_function THEN NULL; END $$;
DO $$ BEGIN CREATE OPERATOR ~~ (LEFTARG = uuid, RIGHTARG = uuid, FUNCTION = tsql_like);
  EXCEPTION WHEN duplicate_function THEN NULL; END $$;
DO $$ BEGIN CREATE OPERATOR = (LEFTARG = text, RIGHTARG = integer, FUNCTION = tsql_text_eq);
  EXCEPTION WHEN duplicate_function THEN NULL; END $$;

CREATE OR REPLACE FUNCTION isnull(anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';
CREATE OR REPLACE FUNCTION isnull(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2 <> 0)';
-- The second value takes the first's type: a number as text, or as days since 1900-01-01.
CREATE OR REPLACE FUNCTION isnull(text, integer) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2::text)';
CREATE OR REPLACE FUNCTION isnull(timestamp, integer) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$SELECT coalesce($1, timestamp '1900-01-01' + $2 * interval '1 day')$$;
CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp LANGUAGE sql STABLE AS 'SELECT statement_timestamp()::timestamp';
CREATE OR REPLACE FUNCTION sysdatetime() RETURNS timestamp LANGUAGE sql STABLE AS 'SELECT statement_timestamp()::timestamp';
CREATE OR REPLACE FUNCTION getutcdate() RETURNS timestamp LANGUAGE sql STABLE AS $$SELECT statement_timestamp() AT TIME ZONE 'UTC'$$;
CREATE OR REPLACE FUNCTION newid() RETURNS uuid LANGUAGE sql VOLATILE AS 'SELECT gen_random_uuid()';
CREATE OR REPLACE FUNCTION len(text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT length(rtrim($1))';
CREATE OR REPLACE FUNCTION datalength(text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT octet_length($1)';
CREATE OR REPLACE FUNCTION datalength(bytea) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT length($1)';
CREATE OR REPLACE FUNCTION datalength(uuid) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT 16';
CREATE OR REPLACE FUNCTION charindex(text, text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT strpos(lower($2), lower($1))';
-- PATINDEX: the position of the first match of a LIKE pattern (%, _ and [...] classes), 0 when none.
CREATE OR REPLACE FUNCTION patindex(text, text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$
  SELECT coalesce((SELECT length(m[1]) + 1 FROM regexp_match($2, '^(' || CASE WHEN left($1, 1) = '%' THEN '.*?' ELSE '' END || ')' ||
    replace(replace(regexp_replace(regexp_replace(regexp_replace($1, '^%', ''), '%$', ''), '([.$*+?(){}|\\])', '\\\1', 'g'), '%', '.*'), '_', '.') ||
    CASE WHEN right($1, 1) = '%' THEN '' ELSE '$' END, 'is') m), 0)$$;
CREATE OR REPLACE FUNCTION replicate(text, integer) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT repeat($1, $2)';
CREATE OR REPLACE FUNCTION space(integer) RETURNS text LANGUAGE sql IMMUTABLE AS $$SELECT repeat(' ', $1)$$;
CREATE OR REPLACE FUNCTION "right"(numeric, integer) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT "right"($1::text, $2)';
CREATE OR REPLACE FUNCTION round(double precision, integer) RETURNS numeric LANGUAGE sql IMMUTABLE AS 'SELECT round($1::numeric, $2)';
CREATE OR REPLACE FUNCTION round(numeric, integer, integer) RETURNS numeric LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $3 = 0 THEN round($1, $2) ELSE trunc($1, $2) END';
CREATE OR REPLACE FUNCTION isnumeric(text) RETURNS integer LANGUAGE sql IMMUTABLE AS
  $$SELECT CASE WHEN $1 ~ '^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$' THEN 1 ELSE 0 END$$;
CREATE OR REPLACE FUNCTION tsql_try_numeric(text) RETURNS numeric LANGUAGE sql IMMUTABLE AS
  'SELECT CASE WHEN isnumeric($1) = 1 THEN trim($1)::numeric END';
CREATE OR REPLACE FUNCTION hashbytes(text, bytea) RETURNS bytea LANGUAGE sql IMMUTABLE AS
  $$SELECT CASE upper($1) WHEN 'MD5' THEN decode(md5($2), 'hex') WHEN 'SHA2_256' THEN sha256($2) WHEN 'SHA2_512' THEN sha512($2) END$$;
CREATE OR REPLACE FUNCTION hashbytes(text, text) RETURNS bytea LANGUAGE sql IMMUTABLE AS 'SELECT hashbytes($1, convert_to($2, ''UTF8''))';

-- uniqueidentifier from 16 bytes in SQL Server's order (the first three groups little-endian).
CREATE OR REPLACE FUNCTION tsql_uuid(bytea) RETURNS uuid LANGUAGE sql IMMUTABLE AS $$
  SELECT (substr(h,7,2)||substr(h,5,2)||substr(h,3,2)||substr(h,1,2)||'-'||substr(h,11,2)||substr(h,9,2)||'-'||
          substr(h,15,2)||substr(h,13,2)||'-'||substr(h,17,4)||'-'||substr(h,21,12))::uuid
  FROM (SELECT encode(substring($1 || '\x00000000000000000000000000000000'::bytea FROM 1 FOR 16), 'hex') AS h) s$$;
CREATE OR REPLACE FUNCTION tsql_uuid(text) RETURNS uuid LANGUAGE sql IMMUTABLE AS 'SELECT $1::uuid';
CREATE OR REPLACE FUNCTION tsql_uuid(uuid) RETURNS uuid LANGUAGE sql IMMUTABLE AS 'SELECT $1';

-- Dates: the unit words of DATEADD, DATEDIFF and DATEPART; weeks start on Sunday (DATEFIRST 7).
CREATE OR REPLACE FUNCTION tsql_unit(text) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower($1) WHEN 'yy' THEN 'year' WHEN 'yyyy' THEN 'year' WHEN 'qq' THEN 'quarter' WHEN 'q' THEN 'quarter'
    WHEN 'mm' THEN 'month' WHEN 'm' THEN 'month' WHEN 'dy' THEN 'doy' WHEN 'y' THEN 'doy' WHEN 'dayofyear' THEN 'doy'
    WHEN 'dd' THEN 'day' WHEN 'd' THEN 'day' WHEN 'wk' THEN 'week' WHEN 'ww' THEN 'week' WHEN 'dw' THEN 'dow'
    WHEN 'w' THEN 'dow' WHEN 'weekday' THEN 'dow' WHEN 'hh' THEN 'hour' WHEN 'mi' THEN 'minute' WHEN 'n' THEN 'minute'
    WHEN 'ss' THEN 'second' WHEN 's' THEN 'second' WHEN 'ms' THEN 'millisecond' ELSE lower($1) END$$;
CREATE OR REPLACE FUNCTION dateadd(text, numeric, timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE tsql_unit($1)
    WHEN 'year' THEN $3 + make_interval(years => trunc($2)::int)
    WHEN 'quarter' THEN $3 + make_interval(months => 3 * trunc($2)::int)
    WHEN 'month' THEN $3 + make_interval(months => trunc($2)::int)
    WHEN 'week' THEN $3 + make_interval(weeks => trunc($2)::int)
    WHEN 'hour' THEN $3 + trunc($2) * interval '1 hour'
    WHEN 'minute' THEN $3 + trunc($2) * interval '1 minute'
    WHEN 'second' THEN $3 + trunc($2) * interval '1 second'
    WHEN 'millisecond' THEN $3 + trunc($2) * interval '1 millisecond'
    ELSE $3 + trunc($2) * interval '1 day' END$$;
CREATE OR REPLACE FUNCTION datediff(text, timestamp, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE tsql_unit($1)
    WHEN 'year' THEN extract(year FROM $3) - extract(year FROM $2)
    WHEN 'quarter' THEN (extract(year FROM $3) * 4 + extract(quarter FROM $3)) - (extract(year FROM $2) * 4 + extract(quarter FROM $2))
    WHEN 'month' THEN (extract(year FROM $3) * 12 + extract(month FROM $3)) - (extract(year FROM $2) * 12 + extract(month FROM $2))
    WHEN 'week' THEN (($3::date - extract(dow FROM $3)::int) - ($2::date - extract(dow FROM $2)::int)) / 7
    WHEN 'hour' THEN extract(epoch FROM date_trunc('hour', $3) - date_trunc('hour', $2)) / 3600
    WHEN 'minute' THEN extract(epoch FROM date_trunc('minute', $3) - date_trunc('minute', $2)) / 60
    WHEN 'second' THEN extract(epoch FROM date_trunc('second', $3) - date_trunc('second', $2))
    WHEN 'millisecond' THEN extract(epoch FROM date_trunc('milliseconds', $3) - date_trunc('milliseconds', $2)) * 1000
    ELSE $3::date - $2::date END::integer$$;
CREATE OR REPLACE FUNCTION datepart(text, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE tsql_unit($1) WHEN 'dow' THEN extract(dow FROM $2) + 1
    WHEN 'millisecond' THEN floor(extract(milliseconds FROM $2))::int % 1000
    ELSE floor(date_part(tsql_unit($1), $2)) END::integer$$;
CREATE OR REPLACE FUNCTION year(timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT extract(year FROM $1)::integer';
CREATE OR REPLACE FUNCTION month(timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT extract(month FROM $1)::integer';
CREATE OR REPLACE FUNCTION day(timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT extract(day FROM $1)::integer';
-- CONVERT(varchar, date, style)
CREATE OR REPLACE FUNCTION tsql_format(timestamp, integer) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT to_char($1, CASE $2 WHEN 120 THEN 'YYYY-MM-DD HH24:MI:SS' WHEN 20 THEN 'YYYY-MM-DD HH24:MI:SS'
    WHEN 121 THEN 'YYYY-MM-DD HH24:MI:SS.MS' WHEN 25 THEN 'YYYY-MM-DD HH24:MI:SS.MS' WHEN 21 THEN 'YYYY-MM-DD HH24:MI:SS.MS'
    WHEN 108 THEN 'HH24:MI:SS' WHEN 8 THEN 'HH24:MI:SS' WHEN 114 THEN 'HH24:MI:SS:MS' WHEN 103 THEN 'DD/MM/YYYY'
    WHEN 3 THEN 'DD/MM/YY' WHEN 101 THEN 'MM/DD/YYYY' WHEN 102 THEN 'YYYY.MM.DD' WHEN 104 THEN 'DD.MM.YYYY'
    WHEN 105 THEN 'DD-MM-YYYY' WHEN 112 THEN 'YYYYMMDD' WHEN 23 THEN 'YYYY-MM-DD' WHEN 126 THEN 'YYYY-MM-DD"T"HH24:MI:SS.MS'
    ELSE 'Mon DD YYYY HH12:MIAM' END)$$;

-- Catalog: names compare without regard to case, as in SQL Server.
CREATE OR REPLACE FUNCTION tsql_name(text) RETURNS text LANGUAGE sql IMMUTABLE AS
  $$SELECT lower(regexp_replace(replace(replace($1, '[', ''), ']', ''), '^.*\.', ''))$$;
CREATE OR REPLACE FUNCTION object_id(text) RETURNS integer LANGUAGE sql STABLE AS $$
  SELECT c.oid::integer FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE n.nspname = 'public' AND c.relname = tsql_name($1) LIMIT 1$$;
CREATE OR REPLACE FUNCTION object_id(text, text) RETURNS integer LANGUAGE sql STABLE AS 'SELECT object_id($1)';
CREATE OR REPLACE FUNCTION tsql_type(oid, integer) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT CASE $1 WHEN 'citext'::regtype THEN 'varchar' WHEN 'text'::regtype THEN 'varchar' WHEN 'varchar'::regtype THEN 'varchar'
    WHEN 'integer'::regtype THEN 'int' WHEN 'bigint'::regtype THEN 'bigint' WHEN 'smallint'::regtype THEN 'smallint'
    WHEN 'boolean'::regtype THEN 'bit' WHEN 'numeric'::regtype THEN 'decimal' WHEN 'uuid'::regtype THEN 'uniqueidentifier'
    WHEN 'timestamp'::regtype THEN 'datetime' WHEN 'date'::regtype THEN 'date' WHEN 'time'::regtype THEN 'time'
    WHEN 'bytea'::regtype THEN 'varbinary' WHEN 'double precision'::regtype THEN 'float' WHEN 'real'::regtype THEN 'real'
    ELSE format_type($1, $2) END$$;
CREATE OR REPLACE FUNCTION col_length(text, text) RETURNS integer LANGUAGE sql STABLE AS $$
  SELECT CASE WHEN a.attlen > 0 THEN a.attlen::integer WHEN a.atttypid = 'numeric'::regtype THEN 9
    WHEN a.atttypid = 'varchar'::regtype AND a.atttypmod > 4 THEN a.atttypmod - 4 ELSE -1 END
  FROM pg_attribute a WHERE a.attrelid = object_id($1) AND a.attname = tsql_name($2) AND NOT a.attisdropped$$;

CREATE OR REPLACE VIEW tsql_is.columns AS
  SELECT current_database()::citext AS table_catalog, 'dbo'::citext AS table_schema, c.relname::citext AS table_name,
    a.attname::citext AS column_name, a.attnum::integer AS ordinal_position, pg_get_expr(d.adbin, d.adrelid) AS column_default,
    (CASE WHEN a.attnotnull THEN 'NO' ELSE 'YES' END)::citext AS is_nullable, tsql_type(a.atttypid, a.atttypmod)::citext AS data_type,
    CASE WHEN a.atttypid IN ('citext'::regtype, 'text'::regtype, 'bytea'::regtype) THEN -1
      WHEN a.atttypid = 'varchar'::regtype AND a.atttypmod > 4 THEN a.atttypmod - 4 END AS character_maximum_length,
    information_schema._pg_numeric_precision(a.atttypid, a.atttypmod) AS numeric_precision,
    information_schema._pg_numeric_scale(a.atttypid, a.atttypmod) AS numeric_scale
  FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid JOIN pg_namespace n ON n.oid = c.relnamespace
    LEFT JOIN pg_attrdef d ON d.adrelid = a.attrelid AND d.adnum = a.attnum
  WHERE n.nspname = 'public' AND c.relkind IN ('r', 'v', 'p') AND a.attnum > 0 AND NOT a.attisdropped;
CREATE OR REPLACE VIEW tsql_is.tables AS
  SELECT current_database()::citext AS table_catalog, 'dbo'::citext AS table_schema, c.relname::citext AS table_name,
    (CASE c.relkind WHEN 'v' THEN 'VIEW' ELSE 'BASE TABLE' END)::citext AS table_type
  FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE n.nspname = 'public' AND c.relkind IN ('r', 'v', 'p');
CREATE OR REPLACE VIEW tsql_is.table_constraints AS
  SELECT current_database()::citext AS constraint_catalog, 'dbo'::citext AS constraint_schema, k.conname::citext AS constraint_name,
    current_database()::citext AS table_catalog, 'dbo'::citext AS table_schema, c.relname::citext AS table_name,
    (CASE k.contype WHEN 'p' THEN 'PRIMARY KEY' WHEN 'u' THEN 'UNIQUE' WHEN 'f' THEN 'FOREIGN KEY' ELSE 'CHECK' END)::citext AS constraint_type
  FROM pg_constraint k JOIN pg_class c ON c.oid = k.conrelid JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE n.nspname = 'public' AND k.contype IN ('p', 'u', 'f', 'c');
CREATE OR REPLACE VIEW tsql_is.key_column_usage AS
  SELECT current_database()::citext AS constraint_catalog, 'dbo'::citext AS constraint_schema, k.conname::citext AS constraint_name,
    current_database()::citext AS table_catalog, 'dbo'::citext AS table_schema, c.relname::citext AS table_name,
    a.attname::citext AS column_name, u.ord::integer AS ordinal_position
  FROM pg_constraint k JOIN pg_class c ON c.oid = k.conrelid JOIN pg_namespace n ON n.oid = c.relnamespace
    CROSS JOIN LATERAL unnest(k.conkey) WITH ORDINALITY AS u(attnum, ord) JOIN pg_attribute a ON a.attrelid = c.oid AND a.attnum = u.attnum
  WHERE n.nspname = 'public' AND k.contype IN ('p', 'u', 'f');
CREATE OR REPLACE VIEW tsql_is.constraint_column_usage AS
  SELECT table_catalog, table_schema, table_name, column_name, constraint_catalog, constraint_schema, constraint_name FROM tsql_is.key_column_usage;

CREATE OR REPLACE VIEW sys.objects AS
  SELECT c.relname::citext AS name, c.oid::integer AS object_id, 1 AS schema_id,
    (CASE c.relkind WHEN 'v' THEN 'V' ELSE 'U' END)::citext AS type
  FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE n.nspname = 'public' AND c.relkind IN ('r', 'v', 'p');
CREATE OR REPLACE VIEW sys.tables AS SELECT name, object_id, schema_id FROM sys.objects WHERE type = 'U';
CREATE OR REPLACE VIEW sys.columns AS
  SELECT a.attrelid::integer AS object_id, a.attname::citext AS name, a.attnum::integer AS column_id, NOT a.attnotnull AS is_nullable
  FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE n.nspname = 'public' AND a.attnum > 0 AND NOT a.attisdropped;
CREATE OR REPLACE VIEW sys.indexes AS
  SELECT ic.relname::citext AS name, i.indrelid::integer AS object_id, i.indexrelid::integer AS index_id,
    2 AS type, 'NONCLUSTERED'::citext AS type_desc, i.indisunique AS is_unique, i.indisprimary AS is_primary_key,
    EXISTS (SELECT 1 FROM pg_constraint k WHERE k.conindid = i.indexrelid AND k.contype = 'u') AS is_unique_constraint
  FROM pg_index i JOIN pg_class ic ON ic.oid = i.indexrelid JOIN pg_namespace n ON n.oid = ic.relnamespace WHERE n.nspname = 'public';
-- A default has no name in PostgreSQL: it goes by DF__table__column, which ALTER TABLE … DROP CONSTRAINT takes.
CREATE OR REPLACE VIEW sys.default_constraints AS
  SELECT ('DF__' || c.relname || '__' || a.attname)::citext AS name, d.oid::integer AS object_id, c.oid::integer AS parent_object_id,
    a.attnum::integer AS parent_column_id, pg_get_expr(d.adbin, d.adrelid) AS definition
  FROM pg_attrdef d JOIN pg_class c ON c.oid = d.adrelid JOIN pg_namespace n ON n.oid = c.relnamespace
    JOIN pg_attribute a ON a.attrelid = d.adrelid AND a.attnum = d.adnum
  WHERE n.nspname = 'public' AND NOT a.attisdropped;
-- PostgreSQL keeps no transaction log of a database's own to truncate: each is in simple recovery.
CREATE OR REPLACE VIEW sys.databases AS
  SELECT datname::citext AS name, oid::integer AS database_id, 'SIMPLE'::citext AS recovery_model_desc FROM pg_database WHERE datallowconn;
-- The database as one data file, its size in 8 KB pages.
CREATE OR REPLACE VIEW sys.database_files AS
  SELECT 1 AS file_id, current_database()::citext AS name, 'ROWS'::citext AS type_desc, ((pg_database_size(current_database()) + 8191) / 8192)::integer AS size;
-- The server login of the local system account; createdate is when this cluster was made.
CREATE OR REPLACE VIEW sys.syslogins AS
  SELECT '\x010100000000000512000000'::bytea AS sid, 'NT AUTHORITY\SYSTEM'::citext AS name,
    to_timestamp((SELECT system_identifier FROM pg_control_system()) >> 32)::timestamp AS createdate;

-- Text functions keep citext, so that their results still compare without regard to case.
CREATE OR REPLACE FUNCTION replace(citext, text, text) RETURNS citext LANGUAGE sql IMMUTABLE AS 'SELECT pg_catalog.replace($1::text, $2, $3)::citext';
CREATE OR REPLACE FUNCTION ltrim(citext) RETURNS citext LANGUAGE sql IMMUTABLE AS 'SELECT pg_catalog.ltrim($1::text)::citext';
CREATE OR REPLACE FUNCTION rtrim(citext) RETURNS citext LANGUAGE sql IMMUTABLE AS 'SELECT pg_catalog.rtrim($1::text)::citext';
CREATE OR REPLACE FUNCTION "left"(citext, integer) RETURNS citext LANGUAGE sql IMMUTABLE AS 'SELECT pg_catalog."left"($1::text, $2)::citext';
CREATE OR REPLACE FUNCTION "right"(citext, integer) RETURNS citext LANGUAGE sql IMMUTABLE AS 'SELECT pg_catalog."right"($1::text, $2)::citext';
