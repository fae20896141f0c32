-- The procedures of quarimex$2013 that the pages call, one function each, every argument text, in the
-- callers' order. The key argument (G_Clave) is accepted and not checked.
SET search_path = "quarimex$2013";

-- A batch argument packs 'nope|archi', split on the first '|'.
CREATE FUNCTION lote_nope(text) RETURNS text LANGUAGE sql IMMUTABLE AS $f$ SELECT split_part($1, '|', 1) $f$;
CREATE FUNCTION lote_archi(text) RETURNS text LANGUAGE sql IMMUTABLE AS $f$ SELECT substr($1, strpos($1, '|') + 1) $f$;
CREATE FUNCTION html(text) RETURNS text LANGUAGE sql IMMUTABLE AS $f$
  SELECT replace(replace(replace($1, '&', '&amp;'), '<', '&lt;'), '>', '&gt;') $f$;

------------------------------------------------ Sign-in, menu, display

-- (nusr, password): cusr, cses when they match; no row otherwise.
CREATE FUNCTION "dt_a$$_$ises"(text, text) RETURNS TABLE (cusr text, cses text) LANGUAGE sql AS $f$
  INSERT INTO sesion (nusr)
  SELECT nusr FROM usuario WHERE nusr = $1 AND clave = encode(sha256(convert_to($2, 'UTF8')), 'hex')
  RETURNING (SELECT u.cusr FROM usuario u WHERE u.nusr = sesion.nusr), cses::text $f$;

-- (nusr): closes the user's open sessions.
CREATE FUNCTION "dt_a$$_$dses"(text) RETURNS text LANGUAGE sql AS $f$
  WITH c AS (UPDATE sesion SET fin = now() WHERE nusr = $1 AND fin IS NULL RETURNING 1)
  SELECT 'Sesiones cerradas: ' || count(*) FROM c $f$;

-- (nusr): the user's menu in tree order.
CREATE FUNCTION "dt_a$_z$zzseltree"(text)
  RETURNS TABLE (clave text, nivel text, nombre text, nmod text, ntra text, nope text, tipo text, libre text, nomt text)
  LANGUAGE sql AS $f$
  SELECT clave, nivel, nombre, nmod, ntra, nope, tipo, '', nomt FROM menu WHERE nusr = $1 ORDER BY orden $f$;

-- (site, key): the menu's body and the welcome page's body.
CREATE FUNCTION "dt_a$_a$m$scr001"(text, text) RETURNS text LANGUAGE sql AS $f$
  SELECT html FROM pantalla WHERE sitio = $1 AND npan = 'scr001' $f$;
CREATE FUNCTION "dt_a$_a$f$scr002"(text, text) RETURNS text LANGUAGE sql AS $f$
  SELECT html FROM pantalla WHERE sitio = $1 AND npan = 'scr002' $f$;

-- (site, key): the 18 display settings, in the order the menu reads them.
CREATE FUNCTION "dt_a$_z$zzrec_disgraf"(text, text)
  RETURNS TABLE (prec text, srec text, drec text, mbak text, mbgc text, mbox text, fbak text, fbgc text, abak text,
                 abgc text, alet text, mhei text, mwid text, meat text, ahei text, awid text, aeat text, avis text)
  LANGUAGE sql AS $f$
  SELECT prec, srec, drec, mbak, mbgc, mbox, fbak, fbgc, abak, abgc, alet, mhei, mwid, meat, ahei, awid, aeat, avis
  FROM sitio WHERE sitio = $1 $f$;

-- (site): the recognizer menu's caption.
CREATE FUNCTION "dt_a$_z$zzsrec_base"(text) RETURNS text LANGUAGE sql AS $f$
  SELECT titulo FROM sitio WHERE sitio = $1 $f$;

-- (site, nusr): the user's recognizer entries.
CREATE FUNCTION "dt_a$_z$zzsrec_no"(text, text) RETURNS TABLE (clave text, nombre text, v1 text, v2 text) LANGUAGE sql AS $f$
  SELECT clave, nombre, v1, v2 FROM reconocedor WHERE sitio = $1 AND nusr = $2 ORDER BY clave $f$;

-- (nusr, key): the user's progress flag.
CREATE FUNCTION "dt_a$$_$$sss_p"(text, text) RETURNS text LANGUAGE sql AS $f$
  SELECT progreso FROM usuario WHERE nusr = $1 $f$;

-- (nope, key): the operation's body.
CREATE FUNCTION "dt_t$_t$f$body001"(text, text) RETURNS text LANGUAGE sql AS $f$
  SELECT body FROM operacion WHERE nope = $1 $f$;

------------------------------------------------ Catalogue of figures

CREATE FUNCTION "dt_e$$_$cat_sel_cat"(text, text) RETURNS text LANGUAGE sql AS $f$
  SELECT nombre FROM catalogo WHERE ncat = $1 $f$;

-- The figures of catalogue $1 whose name holds busc (any case), in context xcont unless '0', with
-- attribute xnam = xval unless xnam is '0'.
CREATE FUNCTION figuras(ncat text, busc text, xcont text, xnam text, xval text) RETURNS SETOF figura LANGUAGE sql AS $f$
  SELECT * FROM figura f
  WHERE f.ncat = figuras.ncat AND strpos(lower(f.nombre), lower(figuras.busc)) > 0
    AND (figuras.xcont = '0' OR f.contexto = figuras.xcont)
    AND (figuras.xnam = '0' OR f.atributos ->> figuras.xnam = figuras.xval) $f$;

-- (ncat, busc, npag, rxp, xcont, xnam, xval, key): page npag (from 1), rxp a page (empty: 10), by code.
CREATE FUNCTION "dt_e$$_$cat_grf"(text, text, text, text, text, text, text, text)
  RETURNS TABLE (codigo text, nombre text) LANGUAGE sql AS $f$
  SELECT f.codigo::text, f.nombre FROM figuras($1, $2, $5, $6, $7) f ORDER BY f.codigo
  LIMIT coalesce(nullif($4, '')::int, 10) OFFSET ($3::int - 1) * coalesce(nullif($4, '')::int, 10) $f$;

-- (ncat, busc, rxp, xcont, xnam, xval, key): how many pages that selection fills, at least 1.
CREATE FUNCTION "dt_e$$_$cat_sel_max"(text, text, text, text, text, text, text) RETURNS text LANGUAGE sql AS $f$
  SELECT greatest(1, ceil(count(*)::numeric / coalesce(nullif($3, '')::int, 10)))::int::text
  FROM figuras($1, $2, $4, $5, $6) $f$;

------------------------------------------------ Batch steps

-- (nmod, ntra, batch, nusr, key): every row not applied back to P, diagnosis cleared, values trimmed;
-- an applied row (A) keeps its state and values. Progress '9'.
CREATE FUNCTION "dt_t$_t$prep"(text, text, text, text, text) RETURNS text LANGUAGE sql AS $f$
  UPDATE usuario SET progreso = '9' WHERE nusr = $4;
  WITH r AS (
    UPDATE renglon SET estado = 'P', diag = '',
           xreg = coalesce((SELECT string_agg(trim(v), ',' ORDER BY n) FROM unnest(string_to_array(xreg, ',')) WITH ORDINALITY AS t (v, n)), '')
    WHERE nmod = $1 AND ntra = $2 AND nope = lote_nope($3) AND archi = lote_archi($3) AND estado <> 'A' RETURNING 1)
  SELECT format('Preparados %s registros de %s', count(*), lote_archi($3)) FROM r $f$;

-- (nmod, ntra, batch, key): each P row becomes V when it has exactly the operation's number of
-- fields and none empty, else E with a diagnosis.
CREATE FUNCTION "dt_t$_t$val"(text, text, text, text) RETURNS text LANGUAGE sql AS $f$
  WITH d AS (
    SELECT r.nren, CASE
             WHEN cardinality(string_to_array(r.xreg, ',')) <> o.ncampos
               THEN format('tiene %s campos, se esperan %s', cardinality(string_to_array(r.xreg, ',')), o.ncampos)
             WHEN '' = ANY (SELECT trim(v) FROM unnest(string_to_array(r.xreg, ',')) AS v)
               THEN format('el campo %s esta vacio', (SELECT min(n) FROM unnest(string_to_array(r.xreg, ',')) WITH ORDINALITY AS t (v, n) WHERE trim(v) = ''))
             ELSE '' END AS diag
    FROM renglon r JOIN operacion o ON o.nope = r.nope
    WHERE r.nmod = $1 AND r.ntra = $2 AND r.nope = lote_nope($3) AND r.archi = lote_archi($3) AND r.estado = 'P'),
  u AS (
    UPDATE renglon r SET estado = CASE WHEN d.diag = '' THEN 'V' ELSE 'E' END, diag = d.diag FROM d
    WHERE r.nmod = $1 AND r.ntra = $2 AND r.nope = lote_nope($3) AND r.archi = lote_archi($3) AND r.nren = d.nren
    RETURNING r.nren, r.estado, r.diag)
  SELECT format('%s validos de %s', count(*) FILTER (WHERE estado = 'V'), count(*))
         || coalesce('; ' || string_agg(format('renglon %s: %s', nren, diag), '; ' ORDER BY nren) FILTER (WHERE estado = 'E'), '')
  FROM u $f$;

-- (nmod, ntra, batch, key): stage, rows valid or applied, all rows.
CREATE FUNCTION "dt_t$_t$sta"(text, text, text, text) RETURNS TABLE (sta1 text, sta2 text, sta3 text) LANGUAGE sql AS $f$
  SELECT CASE WHEN count(*) = 0 THEN 'Vacio' WHEN bool_and(estado = 'A') THEN 'Aplicado'
              WHEN bool_or(estado = 'E') THEN 'Con errores' WHEN bool_or(estado = 'P') THEN 'Preparado' ELSE 'Validado' END,
         (count(*) FILTER (WHERE estado IN ('V', 'A')))::text, count(*)::text
  FROM renglon WHERE nmod = $1 AND ntra = $2 AND nope = lote_nope($3) AND archi = lote_archi($3) $f$;

-- (nmod, ntra, batch, key): the batch's records in number order: number, values, state, diagnosis.
CREATE FUNCTION "dt_t$_t$ren"(text, text, text, text)
  RETURNS TABLE (renglon text, registro text, estado text, diagnostico text) LANGUAGE sql AS $f$
  SELECT nren::text, xreg, estado, diag FROM renglon
  WHERE nmod = $1 AND ntra = $2 AND nope = lote_nope($3) AND archi = lote_archi($3) ORDER BY nren $f$;

-- (nusr, nmod, ntra, ntop, batch, key): before posting, progress '1'.
CREATE FUNCTION "dt_t$_t$lproc_ant"(text, text, text, text, text, text) RETURNS text LANGUAGE sql AS $f$
  UPDATE usuario SET progreso = '1' WHERE nusr = $1;
  SELECT 'Procesando ' || lote_archi($5) $f$;

-- (nusr, nmod, ntra, ntop, batch, segi, key): each V row becomes a movement and an A row.
CREATE FUNCTION "dt_t$_t$lact"(text, text, text, text, text, text, text) RETURNS text LANGUAGE sql AS $f$
  WITH v AS (
    UPDATE renglon SET estado = 'A'
    WHERE nmod = $2 AND ntra = $3 AND nope = lote_nope($5) AND archi = lote_archi($5) AND estado = 'V'
    RETURNING nmod, ntra, nope, archi, nren, xreg),
  m AS (
    INSERT INTO movimiento (nmod, ntra, nope, archi, nren, xreg, nusr, segi)
    SELECT nmod, ntra, nope, archi, nren, xreg, $1, $6 FROM v RETURNING 1)
  SELECT format('%s registros aplicados', count(*)) FROM m $f$;

-- (nusr, nmod, ntra, ntop, batch, key): after posting, progress '9'.
CREATE FUNCTION "dt_t$_t$lproc_des"(text, text, text, text, text, text) RETURNS text LANGUAGE sql AS $f$
  UPDATE usuario SET progreso = '9' WHERE nusr = $1;
  SELECT format('Actualizacion terminada: %s aplicados de %s', count(*) FILTER (WHERE estado = 'A'), count(*))
  FROM renglon WHERE nmod = $2 AND ntra = $3 AND nope = lote_nope($5) AND archi = lote_archi($5) $f$;

-- (nusr, nmod, ntra, ntop, batch, key): a new report format of the batch, a heading line and a line a row.
CREATE FUNCTION "dt_t$_t$lactrep"(text, text, text, text, text, text) RETURNS text LANGUAGE sql AS $f$
  WITH r AS (SELECT * FROM renglon WHERE nmod = $2 AND ntra = $3 AND nope = lote_nope($5) AND archi = lote_archi($5)),
  f AS (
    INSERT INTO formato (nmod, ntra, nope, archi, nusr, nombre, renglones)
    SELECT $2, $3, lote_nope($5), lote_archi($5), $1, 'Reporte ' || lote_archi($5), (SELECT count(*) FROM r)
    RETURNING nfor, nombre, renglones),
  l AS (
    INSERT INTO formato_lin (nfor, nlin, nren, html)
    SELECT nfor, 0, NULL, format('<h3>%s (%s renglones)</h3>', html(nombre), renglones) FROM f
    UNION ALL
    SELECT f.nfor, r.nren, r.nren, format('<div>%s · %s · %s</div>', r.nren, html(r.xreg), r.estado) FROM f, r)
  SELECT format('Formato %s creado con %s renglones', nfor, renglones) FROM f $f$;

-- (nusr, nmod, ntra, ntop, batch, key): the batch's report formats.
CREATE FUNCTION "dt_t$_t$lrepctl"(text, text, text, text, text, text)
  RETURNS TABLE (nfor text, nombre text, fecha text, renglones text) LANGUAGE sql AS $f$
  SELECT nfor::text, nombre, to_char(fecha, 'YYYY-MM-DD HH24:MI'), renglones::text FROM formato
  WHERE nmod = $2 AND ntra = $3 AND nope = lote_nope($5) AND archi = lote_archi($5) ORDER BY nfor $f$;

-- (nusr, nmod, ntra, ntop, batch, nfor, key): deletes that format and its lines.
CREATE FUNCTION "dt_t$_t$lelirep"(text, text, text, text, text, text, text) RETURNS text LANGUAGE sql AS $f$
  WITH f AS (DELETE FROM formato WHERE nfor::text = $6 AND nmod = $2 AND ntra = $3 AND nope = lote_nope($5) AND archi = lote_archi($5) RETURNING 1)
  SELECT format('Formatos eliminados: %s', count(*)) FROM f $f$;

-- (nusr, nmod, ntra, ntop, batch, nfor, key): deletes that format, its lines and the movements of the
-- records it reported; those records go back to V, to be posted again by the next posting.
CREATE FUNCTION "dt_t$_t$lelirep_bat"(text, text, text, text, text, text, text) RETURNS text LANGUAGE sql AS $f$
  WITH f AS (DELETE FROM formato WHERE nfor::text = $6 AND nmod = $2 AND ntra = $3 AND nope = lote_nope($5) AND archi = lote_archi($5) RETURNING nfor),
  m AS (
    DELETE FROM movimiento
    WHERE nmod = $2 AND ntra = $3 AND nope = lote_nope($5) AND archi = lote_archi($5)
      AND nren IN (SELECT l.nren FROM formato_lin l JOIN f ON f.nfor = l.nfor)
    RETURNING nren),
  v AS (
    UPDATE renglon SET estado = 'V'
    WHERE nmod = $2 AND ntra = $3 AND nope = lote_nope($5) AND archi = lote_archi($5) AND nren IN (SELECT nren FROM m))
  SELECT format('Formatos eliminados: %s; movimientos eliminados: %s', (SELECT count(*) FROM f), (SELECT count(*) FROM m)) $f$;

-- (nusr, nmod, ntra, batch, nfor): the lines of that format of the batch.
CREATE FUNCTION "dt_t$_t$pre_for"(text, text, text, text, text) RETURNS TABLE (nlin text, html text) LANGUAGE sql AS $f$
  SELECT l.nlin::text, l.html FROM formato_lin l JOIN formato f ON f.nfor = l.nfor
  WHERE f.nfor::text = $5 AND f.nmod = $2 AND f.ntra = $3 AND f.nope = lote_nope($4) AND f.archi = lote_archi($4)
  ORDER BY l.nlin $f$;

-- (nfor): the lines of that format.
CREATE FUNCTION "dt_t$_t$informe"(text) RETURNS TABLE (nlin text, html text) LANGUAGE sql AS $f$
  SELECT nlin::text, html FROM formato_lin WHERE nfor::text = $1 ORDER BY nlin $f$;

-- (nusr, nmod, ntra, ntop, batch, cbar, cant, key): point of sale, adds the record "cbar,cant".
CREATE FUNCTION "dt_t$_t$ipdv"(text, text, text, text, text, text, text, text) RETURNS text LANGUAGE sql AS $f$
  INSERT INTO renglon (nmod, ntra, nope, archi, nren, xreg)
  SELECT $2, $3, lote_nope($5), lote_archi($5), coalesce(max(nren), 0) + 1, $6 || ',' || $7 FROM renglon
  WHERE nmod = $2 AND ntra = $3 AND nope = lote_nope($5) AND archi = lote_archi($5)
  RETURNING format('Renglon %s: %s', nren, xreg) $f$;

-- (id, nusr, nmod, ntra, ntop, batch, xreg, key): replaces the values of row id, or adds it (empty id: a new row).
CREATE FUNCTION "dt_t$_t$u"(text, text, text, text, text, text, text, text) RETURNS text LANGUAGE sql AS $f$
  INSERT INTO renglon (nmod, ntra, nope, archi, nren, xreg)
  SELECT $3, $4, lote_nope($6), lote_archi($6),
         CASE WHEN trim($1) = '' THEN coalesce(max(nren), 0) + 1 ELSE trim($1)::int END, $7 FROM renglon
  WHERE nmod = $3 AND ntra = $4 AND nope = lote_nope($6) AND archi = lote_archi($6)
  ON CONFLICT (nmod, ntra, nope, archi, nren) DO UPDATE SET xreg = excluded.xreg
  RETURNING format('Registro %s guardado', nren) $f$;

-- (nmod, ntra, batch, nusr, key): after a record is saved, prepares the batch again.
CREATE FUNCTION "dt_t$_t$mmmp"(text, text, text, text, text) RETURNS text LANGUAGE sql AS $f$
  SELECT 'Registro guardado. ' || "dt_t$_t$prep"($1, $2, $3, $4, $5) $f$;

-- The functions find their tables in this schema, whatever the caller's search_path.
DO $d$
DECLARE L_fun regprocedure;
BEGIN
  FOR L_fun IN SELECT oid FROM pg_proc WHERE pronamespace = '"quarimex$2013"'::regnamespace LOOP
    EXECUTE format('ALTER FUNCTION %s SET search_path = "quarimex$2013"', L_fun);
  END LOOP;
END $d$;
