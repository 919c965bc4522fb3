-- Reference rows that the example does not create itself: a user group, a page's module,
-- a short code with its country and category, and an API account.
INSERT INTO usergroup VALUES ('3', 'Department users') ON CONFLICT DO NOTHING;
INSERT INTO module (page, mainmodule, submodule) VALUES ('KeywordMapping.aspx', 'Keyword', 'Keyword Mapping') ON CONFLICT DO NOTHING;
INSERT INTO shortcode VALUES ('32000', 'MY', '1') ON CONFLICT DO NOTHING;
INSERT INTO apiaccount VALUES ('kiosk', 'kiosk-secret') ON CONFLICT DO NOTHING;
