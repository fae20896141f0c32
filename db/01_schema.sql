-- The database quarimex$2013, loaded anew by ./serve: its tables.
DROP SCHEMA IF EXISTS "quarimex$2013" CASCADE;
CREATE SCHEMA "quarimex$2013";
SET search_path = "quarimex$2013";

-- Users, their password (sha256, hex) and progress flag: '9' when the last step has ended, '1' while posting.
CREATE TABLE usuario (nusr text PRIMARY KEY, clave text NOT NULL, cusr text NOT NULL, progreso text NOT NULL DEFAULT '9');
CREATE TABLE sesion (cses serial PRIMARY KEY, nusr text NOT NULL REFERENCES usuario, inicio timestamp NOT NULL DEFAULT now(), fin timestamp);

-- Each user's menu, in tree order.
CREATE TABLE menu (nusr text REFERENCES usuario, orden int, clave text, nivel text, nombre text,
                   nmod text, ntra text, nope text, tipo text, nomt text, PRIMARY KEY (nusr, orden));

-- Per site key ('t$$'): the recognizer caption, the 18 display settings, the screens and recognizer entries.
CREATE TABLE sitio (sitio text PRIMARY KEY, titulo text,
                    prec text, srec text, drec text, mbak text, mbgc text, mbox text, fbak text, fbgc text, abak text,
                    abgc text, alet text, mhei text, mwid text, meat text, ahei text, awid text, aeat text, avis text);
CREATE TABLE pantalla (sitio text REFERENCES sitio, npan text, html text, PRIMARY KEY (sitio, npan));
CREATE TABLE reconocedor (sitio text REFERENCES sitio, nusr text REFERENCES usuario, clave text, nombre text, v1 text, v2 text);

-- Operations: number of fields of a record, and the body the progress pages show.
CREATE TABLE operacion (nope text PRIMARY KEY, nombre text, ncampos int NOT NULL, body text);

-- A batch (nmod, ntra, nope, archi): one record a row, its values separated by commas; state P, V, E or A.
CREATE TABLE renglon (nmod text, ntra text, nope text, archi text, nren int, xreg text NOT NULL,
                      estado text NOT NULL DEFAULT 'P', diag text NOT NULL DEFAULT '',
                      PRIMARY KEY (nmod, ntra, nope, archi, nren));
-- The applied records.
CREATE TABLE movimiento (nmov serial PRIMARY KEY, nmod text, ntra text, nope text, archi text, nren int, xreg text,
                         nusr text, segi text, fecha timestamp NOT NULL DEFAULT now());
-- Report formats of a batch and their HTML lines (line 0 the heading, then one line a row: nlin = nren).
CREATE TABLE formato (nfor serial PRIMARY KEY, nmod text, ntra text, nope text, archi text, nusr text, nombre text,
                      fecha timestamp NOT NULL DEFAULT now(), renglones int);
CREATE TABLE formato_lin (nfor int REFERENCES formato ON DELETE CASCADE, nlin int, nren int, html text, PRIMARY KEY (nfor, nlin));

-- The catalogue of figures.
CREATE TABLE catalogo (ncat text PRIMARY KEY, nombre text);
CREATE TABLE figura (ncat text REFERENCES catalogo, codigo int, nombre text, contexto text, atributos jsonb NOT NULL DEFAULT '{}',
                     PRIMARY KEY (ncat, codigo));
