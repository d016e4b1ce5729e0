-- Tables of the Mutual Fund dividend page, with sample rows dated back from today.
CREATE TABLE mf_amc (sAMCCode text PRIMARY KEY, sAMCName text NOT NULL, sXPlazaGroupId text NOT NULL);
CREATE TABLE mf_client (sClientId text PRIMARY KEY, sGroupId text NOT NULL, sXPlazaGroupId text NOT NULL);
CREATE TABLE mf_dividend (sClientId text NOT NULL REFERENCES mf_client, sAMCCode text NOT NULL REFERENCES mf_amc, sSchemeName text NOT NULL,
    sTransactionType text NOT NULL, dDividendDate date NOT NULL, nNAV numeric(12,4) NOT NULL, nUnits numeric(14,4) NOT NULL, nAmount numeric(14,2) NOT NULL);

INSERT INTO mf_amc VALUES ('A01', 'Alpha Mutual Fund', 'XP1'), ('B01', 'Beta Mutual Fund', 'XP1'), ('D01', 'Delta Mutual Fund', 'XP2');
INSERT INTO mf_client VALUES ('C001', 'GRP1', 'XP1'), ('C002', 'GRP1', 'XP1'), ('C003', 'GRP2', 'XP1'), ('C004', 'GRP3', 'XP2');
INSERT INTO mf_dividend VALUES
    ('C001', 'A01', 'Alpha Children''s Fund', 'DP', CURRENT_DATE - 7, 21.5, 0, 150),
    ('C001', 'A01', 'Alpha Equity Fund', 'DR', CURRENT_DATE - 6, 35.25, 4.2553, 0),
    ('C001', 'A01', 'Alpha Equity Fund', 'DP', CURRENT_DATE - 6, 35.25, 0, 80),
    ('C001', 'A01', 'Alpha Liquid Fund', 'DR', CURRENT_DATE - 5, 10.1, 9.901, 0),
    ('C001', 'B01', 'Beta Bond Fund', 'DP', CURRENT_DATE - 5, 12.34, 0, 45.5),
    ('C001', 'B01', 'Beta Bond Fund', 'DR', CURRENT_DATE - 4, 12.34, 3.6467, 0),
    ('C001', 'B01', 'Beta Growth Fund', 'DP', CURRENT_DATE - 3, 48, 0, 200),
    ('C001', 'B01', 'Beta Growth Fund', 'DR', CURRENT_DATE - 3, 48, 2.0833, 0),
    ('C001', 'A01', 'Alpha Equity Fund', 'DP', CURRENT_DATE - 2, 35.9, 0, 60),
    ('C001', 'B01', 'Beta Tax Saver', 'DP', CURRENT_DATE - 1, 25, 0, 75.25),
    ('C001', 'A01', 'Alpha Liquid Fund', 'DR', CURRENT_DATE, 10.12, 4.9407, 0),
    ('C001', 'A01', 'Alpha Children''s Fund', 'DR', CURRENT_DATE, 21.8, 1.1468, 0),
    ('C001', 'A01', 'Alpha Equity Fund', 'DP', CURRENT_DATE - 8, 34.8, 0, 90),
    ('C002', 'B01', 'Beta Bond Fund', 'DP', CURRENT_DATE - 2, 12.35, 0, 30),
    ('C003', 'A01', 'Alpha Equity Fund', 'DP', CURRENT_DATE - 1, 35.95, 0, 55),
    ('C004', 'D01', 'Delta Index Fund', 'DP', CURRENT_DATE - 1, 15, 0, 20);
