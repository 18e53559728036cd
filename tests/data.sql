-- A small data set for a try, and the one the tests use: it replaces every row of fct.
DELETE FROM autonomous_system; DELETE FROM hardware; DELETE FROM software; DELETE FROM vulnerability; DELETE FROM network; DELETE FROM edge;
INSERT INTO autonomous_system VALUES (3786), (4766);
INSERT INTO hardware VALUES (1, 'core router'), (2, 'web server');
INSERT INTO software VALUES (1, 'nginx', '1.18', 'HTTP'), (2, 'OpenSSH', '8.2', 'SSH'), (3, 'libssl', NULL, NULL);
INSERT INTO vulnerability VALUES (1, 'CVE-2021-23017'), (2, 'CVE-2020-15778');
INSERT INTO network VALUES (1, '203.0.113.5'), (2, '198.51.100.7');
INSERT INTO edge VALUES ('as 4766', 'hardware 2'), ('as 3786', 'hardware 1'), ('as 3786', 'hardware 2'), ('hardware 1', 'network 1'), ('hardware 1', 'software 2'),
  ('hardware 2', 'software 1'), ('hardware 2', 'network 2'), ('software 1', 'software 3'), ('software 1', 'vulnerability 1'), ('software 2', 'vulnerability 2');
