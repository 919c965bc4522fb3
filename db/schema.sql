-- The MIDENO portal database: the tables its data layer reads and writes.

CREATE TABLE usergroup (
    groupid text PRIMARY KEY,
    groupname text NOT NULL
);

CREATE TABLE department (
    deptid serial PRIMARY KEY,
    deptcode text NOT NULL UNIQUE,
    deptname text NOT NULL,
    description text NOT NULL DEFAULT ''
);

-- A user belongs to one group and one department; deleting the department makes it inactive.
CREATE TABLE users (
    id serial PRIMARY KEY,
    userid text NOT NULL UNIQUE,
    username text NOT NULL,
    password text NOT NULL,
    groupid text REFERENCES usergroup,
    deptcode text,
    active boolean NOT NULL DEFAULT true
);

-- The portal's pages, each a sub-module of a main module.
CREATE TABLE module (
    moduleid serial PRIMARY KEY,
    page text NOT NULL UNIQUE,
    mainmodule text NOT NULL,
    submodule text NOT NULL
);

CREATE TABLE groupmodule (
    groupid text REFERENCES usergroup ON DELETE CASCADE,
    moduleid int REFERENCES module ON DELETE CASCADE,
    canread boolean NOT NULL DEFAULT false,
    canwrite boolean NOT NULL DEFAULT false,
    PRIMARY KEY (groupid, moduleid)
);

CREATE TABLE usersession (
    sessionid text PRIMARY KEY,
    userid text NOT NULL,
    logintime timestamp NOT NULL,
    logouttime timestamp,
    lastactive timestamp,
    loggedin boolean NOT NULL DEFAULT true
);

-- recordid holds the new record's id or the edited record's title.
CREATE TABLE audittrail (
    id serial PRIMARY KEY,
    sessionid text NOT NULL REFERENCES usersession,
    module text,
    action text,
    actiondate timestamp NOT NULL,
    recordid text NOT NULL DEFAULT '',
    oldvalue text NOT NULL DEFAULT '',
    newvalue text NOT NULL DEFAULT ''
);

-- category: 1 bulk, 2 premium Malaysia, 3 premium Singapore.
CREATE TABLE shortcode (
    shortcode text PRIMARY KEY,
    country text NOT NULL,
    category text NOT NULL
);

-- A keyword of a short code, assigned to a department.
CREATE TABLE keyword (
    id serial PRIMARY KEY,
    deptcode text NOT NULL,
    shortcode text NOT NULL REFERENCES shortcode,
    keyword text NOT NULL,
    description text NOT NULL DEFAULT '',
    active boolean NOT NULL DEFAULT true,
    UNIQUE (shortcode, keyword)
);

CREATE TABLE blocklist (
    phoneno text PRIMARY KEY
);

CREATE TABLE whitelist (
    id serial PRIMARY KEY,
    msisdn text NOT NULL
);

-- API accounts; resend marks the one used for bulk resends.
CREATE TABLE apiaccount (
    userid text PRIMARY KEY,
    password text NOT NULL,
    resend boolean NOT NULL DEFAULT false
);

CREATE TABLE mtuser (
    clientid text NOT NULL,
    mtuser text NOT NULL,
    mtpass text NOT NULL,
    PRIMARY KEY (clientid, mtuser)
);

-- apitype: 0 Kiosk, 1 MRT.
CREATE TABLE transtype (
    id serial PRIMARY KEY,
    name text NOT NULL,
    apitype int NOT NULL
);

CREATE TABLE transtypedept (
    transtypeid int REFERENCES transtype ON DELETE CASCADE,
    deptid int REFERENCES department ON DELETE CASCADE,
    PRIMARY KEY (transtypeid, deptid)
);

-- broadcasttype: 1 numbers keyed in, 2 uploaded file. filestatus: 0 waiting, 1 processing, 2 sent, 3 fail.
CREATE TABLE broadcastevent (
    eventid serial PRIMARY KEY,
    broadcasttype text NOT NULL,
    eventdate timestamp NOT NULL,
    deptcode text,
    campaigncode text,
    broadcastmsg text,
    languagetype text,
    msgtype text,
    filename text,
    critical boolean NOT NULL DEFAULT false,
    filestatus int NOT NULL DEFAULT 0,
    totalrecp int
);

CREATE TABLE broadcastphone (
    eventid int NOT NULL REFERENCES broadcastevent ON DELETE CASCADE,
    phoneno text NOT NULL
);

CREATE TABLE bulklog (
    logid serial PRIMARY KEY,
    userid text,
    msisdn text,
    shortcode text,
    keyword text,
    message text,
    type text,
    campaignid text,
    deptcode text,
    groupid text,
    priority text,
    status text,
    mtid text,
    telcoid text,
    intop smallint,
    smscount smallint,
    logdate timestamp NOT NULL DEFAULT now()
);

-- Sends that the gateway refused.
CREATE TABLE bulkexception (
    id serial PRIMARY KEY,
    msisdn text,
    shortcode text,
    keyword text,
    message text,
    campaignid text,
    deptcode text,
    status text,
    mtid text,
    logdate timestamp NOT NULL DEFAULT now()
);
