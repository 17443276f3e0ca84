-- Schema and seed rows of the user preferences page; the scripts load it into a fresh database.
CREATE TABLE users (
    user_id varchar(20) PRIMARY KEY,
    user_code varchar(20) NOT NULL UNIQUE,
    manager_version varchar(20) NOT NULL,
    products_allowed integer NOT NULL DEFAULT 0,
    login_mode integer NOT NULL DEFAULT 0,
    sor_preference varchar(10),
    banned_scrip_alert boolean NOT NULL DEFAULT false
);
-- mail_preferences is read through OMConString (the order-management DB), the rest through OCProfileDBConString.
CREATE TABLE mail_preferences (user_code varchar(20) PRIMARY KEY, mail_type varchar(2));
CREATE TABLE user_preferences (
    user_code varchar(20) PRIMARY KEY,
    product varchar(5),
    product_der varchar(5),
    report_product varchar(5),
    info_page_default boolean NOT NULL DEFAULT false,
    online_msg_mode integer NOT NULL DEFAULT 0
);
CREATE TABLE report_columns (
    profile_id smallint NOT NULL,
    column_id varchar(10) NOT NULL,
    column_name varchar(50) NOT NULL,
    is_default char(1) NOT NULL,
    position integer NOT NULL,
    PRIMARY KEY (profile_id, column_id)
);
CREATE TABLE user_report_columns (
    user_code varchar(20) NOT NULL,
    profile_id smallint NOT NULL,
    assigned_columns text NOT NULL,
    PRIMARY KEY (user_code, profile_id)
);

-- U1: 10.x manager with the product bits 4, 9, 17, 26 and 28; U2: an older manager and no bits; ADMIN: manager 9.1.0.5+.
INSERT INTO users (user_id, user_code, manager_version, products_allowed, login_mode, sor_preference) VALUES
    ('U1', 'UC1001', '10.0.0.1', 335675920, 1, 'NSE'),
    ('U2', 'UC1002', '9.0.0.1', 0, 1, 'BSE'),
    ('ADMIN', 'UC9001', '9.1.0.5+', 512, 2, NULL);

-- Report profiles: 1 Order Book, 2 Trade Book, 4 Net Position, 5 Stock View; 424 and 5000 are the SOR columns.
INSERT INTO report_columns (profile_id, column_id, column_name, is_default, position) VALUES
    (1, '101', 'Order No', '1', 1), (1, '102', 'Symbol', '1', 2), (1, '103', 'Quantity', '0', 3),
    (1, '104', 'Price', '0', 4), (1, '424', 'SOR Exchange', '0', 5), (1, '5000', 'SOR Order Id', '0', 6),
    (2, '201', 'Trade No', '1', 1), (2, '202', 'Symbol', '0', 2), (2, '203', 'Trade Price', '0', 3),
    (4, '401', 'Symbol', '1', 1), (4, '402', 'Net Quantity', '0', 2), (4, '403', 'MTM', '0', 3),
    (5, '501', 'Symbol', '1', 1), (5, '502', 'Holding Quantity', '0', 2), (5, '503', 'Value', '0', 3);
