CREATE TABLE IF NOT EXISTS users
(
    login_id varchar(10) PRIMARY KEY,
    email_id varchar(100) NOT NULL,
    activation_guid uuid NOT NULL DEFAULT gen_random_uuid(),
    activated boolean NOT NULL DEFAULT false
);
