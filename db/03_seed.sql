-- Seed data: the user demo (password demo2013), a menu with one operation of each type 0 to 6, the
-- site key 't$$', operations, a batch file for each family (one row wrong in each) and a catalogue.
SET search_path = "quarimex$2013";

INSERT INTO usuario (nusr, clave, cusr) VALUES ('demo', encode(sha256(convert_to('demo2013', 'UTF8')), 'hex'), 'U001');

INSERT INTO menu (nusr, orden, clave, nivel, nombre, nmod, ntra, nope, tipo, nomt) VALUES
  ('demo', 1, 'M1',     '1', 'Operaciones',                 '', '', '', '', ''),
  ('demo', 2, 'M1.1',   '2', '· · Captura',                 '', '', '', '', ''),
  ('demo', 3, 'M1.1.1', '3', '· · · · Archivo de clientes', '1', '10', '103', '0', 'Captura'),
  ('demo', 4, 'M1.1.2', '3', '· · · · Lista de precios',    '1', '10', '102', '1', 'Captura'),
  ('demo', 5, 'M1.1.3', '3', '· · · · Punto de venta',      '1', '10', '106', '2', 'Captura'),
  ('demo', 6, 'M1.1.4', '3', '· · · · Compras',             '1', '10', '107', '3', 'Captura'),
  ('demo', 7, 'M1.1.5', '3', '· · · · Excel de ventas',     '1', '10', '101', '4', 'Captura'),
  ('demo', 8, 'M1.1.6', '3', '· · · · Tiendas',             '1', '10', '105', '5', 'Captura'),
  ('demo', 9, 'M1.1.7', '3', '· · · · Carga masiva',        '1', '10', '104', '6', 'Captura');

INSERT INTO sitio VALUES ('t$$', 'Usuario',
  'P', 'S', 'D', '', '#FFFFFF', 'N', '', '#EEF2F7', '', '#FFFFFF', 'Arial', '20', '200', 'N', '20', '200', 'N', 'S');
INSERT INTO pantalla VALUES
  ('t$$', 'scr001', '<p>Quarimex transacciones: elija una operacion del menu.</p>'),
  ('t$$', 'scr002', '<p>Bienvenido. Pulse el boton para comenzar.</p>');
INSERT INTO reconocedor VALUES
  ('t$$', 'demo', 'R1', 'Perfil', 'demo', 'captura'),
  ('t$$', 'demo', 'R2', 'Empresa', 'QX', '2013');

INSERT INTO operacion VALUES
  ('101', 'Excel de ventas', 3, '<p>Excel de ventas: clave, descripcion, cantidad.</p>'),
  ('102', 'Lista de precios', 2, '<p>Lista de precios: clave, precio.</p>'),
  ('103', 'Archivo de clientes', 3, '<p>Archivo de clientes: clave, nombre, ciudad.</p>'),
  ('104', 'Carga masiva', 2, '<p>Carga masiva: clave, existencia.</p>'),
  ('105', 'Tiendas', 3, '<p>Tiendas: tienda, articulo, cantidad.</p>'),
  ('106', 'Punto de venta', 2, '<p>Punto de venta: codigo de barras, cantidad.</p>'),
  ('107', 'Compras', 3, '<p>Compras: un pedido y su recepcion.</p>'),
  ('108', 'Pedido', 3, '<p>Pedido: proveedor, articulo, cantidad.</p>'),
  ('109', 'Recepcion', 3, '<p>Recepcion: proveedor, articulo, cantidad.</p>');

INSERT INTO renglon (nmod, ntra, nope, archi, nren, xreg) VALUES
  ('1', '10', '101', 'ventas.xls', 1, 'A001, Camisa ,3'),
  ('1', '10', '101', 'ventas.xls', 2, 'A002,Pantalon,2'),
  ('1', '10', '101', 'ventas.xls', 3, 'A003,,5'),
  ('1', '10', '102', 'precios.txt', 1, 'P01,10.50'),
  ('1', '10', '102', 'precios.txt', 2, 'P02,7.25'),
  ('1', '10', '102', 'precios.txt', 3, 'P03'),
  ('1', '10', '103', 'clientes.txt', 1, 'C01,Ana Ruiz,Puebla'),
  ('1', '10', '103', 'clientes.txt', 2, 'C02,Luis Mora,Merida'),
  ('1', '10', '103', 'clientes.txt', 3, 'C03,Eva Sol'),
  ('1', '10', '104', 'masivo.txt', 1, 'A001,120'),
  ('1', '10', '104', 'masivo.txt', 2, 'A002,'),
  ('1', '10', '105', 'tiendas.txt', 1, 'T01,A001,4'),
  ('1', '10', '105', 'tiendas.txt', 2, 'T02,A002,1'),
  ('1', '10', '105', 'tiendas.txt', 3, 'T03,,2'),
  ('1', '10', '108', 'pedido.txt', 1, 'PR1,A001,10'),
  ('1', '10', '108', 'pedido.txt', 2, 'PR1,A002'),
  ('1', '10', '109', 'recepcion.txt', 1, 'PR1,A001,10'),
  ('1', '10', '109', 'recepcion.txt', 2, 'PR1,,8');

INSERT INTO catalogo VALUES ('1', 'Figuras geometricas');
INSERT INTO figura (ncat, codigo, nombre, contexto, atributos) VALUES
  ('1', 1, 'Circulo', 'plano', '{"color": "rojo"}'),
  ('1', 2, 'Cuadrado', 'plano', '{"color": "azul"}'),
  ('1', 3, 'Triangulo', 'plano', '{"color": "rojo"}'),
  ('1', 4, 'Rectangulo', 'plano', '{"color": "verde"}'),
  ('1', 5, 'Pentagono', 'plano', '{"color": "azul"}'),
  ('1', 6, 'Hexagono', 'plano', '{"color": "rojo"}'),
  ('1', 7, 'Cubo', 'solido', '{"color": "azul"}'),
  ('1', 8, 'Esfera', 'solido', '{"color": "rojo"}'),
  ('1', 9, 'Cilindro', 'solido', '{"color": "verde"}'),
  ('1', 10, 'Cono', 'solido', '{"color": "rojo"}'),
  ('1', 11, 'Piramide', 'solido', '{"color": "azul"}'),
  ('1', 12, 'Prisma', 'solido', '{"color": "verde"}');
