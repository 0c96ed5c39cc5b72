-- The empty survey project (format version 6) that SurveyUniversalProjectFormatter copies and fills:
-- sqlite3 Survey.db3 < Survey.sql. Names as SurveyNames gives them. Declared types set what the
-- reader gets back: INTEGER a long (ids, numbers, flags), REAL a double, DATETIME a DateTime,
-- TEXT a string (names, GUIDs, BSSIDs, codes), BLOB bytes.
PRAGMA page_size = 1024;
CREATE TABLE SurveyData (_id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Version INTEGER, Author TEXT, OS TEXT, AppVersion TEXT, TimeCreated DATETIME, TimeModified DATETIME, ProjectGuid TEXT);
CREATE TABLE Aliases (_id INTEGER PRIMARY KEY, BSSID TEXT, Alias TEXT, SnapId INTEGER);
CREATE TABLE Maps (_id INTEGER PRIMARY KEY, OriginalName TEXT, PngName TEXT, Data BLOB);
CREATE TABLE Zones (_id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, MapId INTEGER, Scale REAL, ScanDiameterCm REAL, MapGuid TEXT, ZoneGuid TEXT, SurveyId INTEGER, TimeCreated DATETIME, TimeModified DATETIME);
CREATE TABLE PathPoints (_id INTEGER PRIMARY KEY, x REAL, y REAL, PathNum INTEGER, ZoneId INTEGER);
CREATE TABLE Snapshots (_id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, TimeCreated DATETIME, TimeModified DATETIME, Merged INTEGER, SnapshotGuid TEXT, ZoneId INTEGER);
CREATE TABLE HiddenNetworks (_id INTEGER PRIMARY KEY, SSID TEXT, SnapId INTEGER);
CREATE TABLE ActiveScans (_id INTEGER PRIMARY KEY, SSID TEXT, SnapId INTEGER);
CREATE TABLE Groups (_id INTEGER PRIMARY KEY, GroupName TEXT, SnapId INTEGER);
CREATE TABLE GroupsItems (_id INTEGER PRIMARY KEY, BSSID TEXT, GroupId INTEGER);
CREATE TABLE SelectedNetworks (_id INTEGER PRIMARY KEY, BSSID TEXT, SnapId INTEGER);
CREATE TABLE ManualAccessPointPosition (_id INTEGER PRIMARY KEY, BSSID TEXT, x REAL, y REAL, maxRSSI REAL, SnapId INTEGER);
CREATE TABLE ScanPoints (_id INTEGER PRIMARY KEY, x REAL, y REAL, SnapPathNum INTEGER, Time DATETIME, SnapId INTEGER);
CREATE TABLE WlanNetworks (_id INTEGER PRIMARY KEY, BSSID TEXT, SSID TEXT, IBSS INTEGER, ChannelPrimary INTEGER, ChannelCenter INTEGER, ChannelWidth TEXT, WiFiBand INTEGER, PHYModes TEXT, SecurityMode TEXT, RSSI REAL, Noise REAL, ieData BLOB, ScanPointId INTEGER);
CREATE TABLE ActiveScansData (_id INTEGER PRIMARY KEY, SSID TEXT, BSSID TEXT, WirelessTransmitRate REAL, DownloadSpeed REAL, UploadSpeed REAL, IperfTCPDownloadSpeed REAL, IperfTCPUploadSpeed REAL, IperfUDPDownloadRate REAL, IperfUDPDownloadSpeed REAL, IperfUDPUploadRate REAL, IperfUDPUploadSpeed REAL, IperfUDPJitter REAL, ScanPointId INTEGER);
