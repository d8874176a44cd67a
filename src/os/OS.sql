-- The reference and target tables that Form1 reads and fills, in schema "OS".
-- Form1's INSERTs and UPDATE name the tables without a schema: logged in as role "OS",
-- the default search_path ("$user", public) finds them here.
CREATE SCHEMA IF NOT EXISTS "OS";

-- Registers and the form give dates as day.month.year.
ALTER DATABASE "OS" SET DateStyle = 'ISO, DMY';

-- Subdivisions of an enterprise.
CREATE TABLE IF NOT EXISTS "OS".tbpodr (unp text, unp_dop text, codepodr integer);
-- Asset groups with their standard service life.
CREATE TABLE IF NOT EXISTS "OS".tbgrvidos (shifr text, normsrok numeric);
-- Materially responsible persons by personnel number.
CREATE TABLE IF NOT EXISTS "OS".tbmol (unp text, unp_dop text, tn integer);
-- Operation codes.
CREATE TABLE IF NOT EXISTS "OS".tbkop (code integer);

-- Asset cards.
CREATE TABLE IF NOT EXISTS "OS".tbobjos (
    unp text, unp_dop text, codepodr integer, ninv varchar(10), naim varchar(50), shifr text,
    norma numeric, datavv date, stoimv numeric, stoimam numeric, stoimvm numeric, stoimamm numeric,
    sumiznos numeric, tn integer, metod text, koefpoprav numeric, koefuskor numeric, mesto text,
    dpostr text, normsrok numeric, priznnach integer, status integer, ks text, kz text,
    leasing integer, codeopp integer);
-- Precious metals of an asset: code 1 gold, 2 silver, 3 platinum, 4 palladium.
CREATE TABLE IF NOT EXISTS "OS".tbdrmetobj (
    unp text, unp_dop text, ninv varchar(10), code integer, massa numeric, datapost date);
-- Depreciation sheet.
CREATE TABLE IF NOT EXISTS "OS".tbamortos (
    unp text, unp_dop text, codepodr integer, ninv varchar(10), data date, norma numeric,
    stoimv numeric, stoimamort numeric, iznos numeric, iznosperc numeric, stoimost numeric,
    tn integer, ks text, kz text);
