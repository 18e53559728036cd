-- The tables and columns of fct that the scripts read. A node's name is its kind and id ("hardware 1");
-- edge.start and edge.end hold such names, the kinds being as, hardware, software, vulnerability and network.
CREATE TABLE IF NOT EXISTS autonomous_system (asn INT PRIMARY KEY);
CREATE TABLE IF NOT EXISTS hardware (hw_id INT PRIMARY KEY, hw_name VARCHAR(255));
CREATE TABLE IF NOT EXISTS software (sw_id INT PRIMARY KEY, sw_name VARCHAR(255), sw_version VARCHAR(64), protocol VARCHAR(64));
CREATE TABLE IF NOT EXISTS vulnerability (vulnerability_id INT PRIMARY KEY, name VARCHAR(255));
CREATE TABLE IF NOT EXISTS network (network_id INT PRIMARY KEY, ip_address VARCHAR(64));
CREATE TABLE IF NOT EXISTS edge (start VARCHAR(64), end VARCHAR(64));
