-- The empty planning project (format version 6) that PlanningUniversalProjectFormatter copies and
-- fills: sqlite3 Planning.db3 < Planning.sql. Names as PlanningNames gives them; declared types as
-- in Survey.sql (INTEGER a long, REAL a double, DATETIME a DateTime, TEXT a string).
PRAGMA page_size = 1024;
CREATE TABLE PredictiveData (_id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Version INTEGER, Author TEXT, OS TEXT, AppVersion TEXT, TimeCreated DATETIME, TimeModified DATETIME, ProjectGuid TEXT);
CREATE TABLE Antennas (_id INTEGER PRIMARY KEY, Name TEXT, Vendor TEXT, AntennaData TEXT);
CREATE TABLE Buildings (_id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, TimeCreated DATETIME, TimeModified DATETIME, PredictiveId INTEGER);
CREATE TABLE Maps (_id INTEGER PRIMARY KEY, OriginalName TEXT, PngName TEXT, Data BLOB);
CREATE TABLE Zones (_id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, MapId INTEGER, Scale REAL, MapGuid TEXT, BuildingId INTEGER, Height REAL, OverlapName TEXT, OverlapThickness REAL, OverlapAbsorption REAL, OverlapReflection REAL, AlignOffsetX REAL, AlignOffsetY REAL, ZoneGuid TEXT, PredictiveId INTEGER, TimeCreated DATETIME, TimeModified DATETIME);
CREATE TABLE PathPoints (_id INTEGER PRIMARY KEY, x REAL, y REAL, PathNum INTEGER, ZoneId INTEGER);
CREATE TABLE CutoutsPoints (_id INTEGER PRIMARY KEY, X REAL, Y REAL, CutoutNum INTEGER, ZoneId INTEGER);
CREATE TABLE WallsPoints (_id INTEGER PRIMARY KEY, X REAL, Y REAL, ZoneId INTEGER);
CREATE TABLE Walls (_id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Material INTEGER, Type INTEGER, OpenDirection INTEGER, StartPointId INTEGER, EndPointId INTEGER, StartWidth REAL, EndWidth REAL, CurveAngle REAL, Absorption REAL, Reflection REAL, Color TEXT, ZoneId INTEGER);
CREATE TABLE Snapshots (_id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, TimeCreated DATETIME, TimeModified DATETIME, Merged INTEGER, SnapshotGuid TEXT, ZoneId INTEGER);
CREATE TABLE Routers (_id INTEGER PRIMARY KEY, Model INTEGER, Alias TEXT, Description TEXT, Channel INTEGER, Mode TEXT, x REAL, y REAL, Height REAL, IsChecked INTEGER, DirectionType INTEGER, DirectionAngle REAL, VerticalAngle REAL, WiFiBand INTEGER, BSSID TEXT, SSID TEXT, SecurityMode TEXT, TransmitPower REAL, ChannelWidth TEXT, ChannelCenter INTEGER, AntennaId INTEGER, SnapId INTEGER);
CREATE TABLE Groups (_id INTEGER PRIMARY KEY, GroupName TEXT, SnapId INTEGER);
CREATE TABLE GroupsItems (_id INTEGER PRIMARY KEY, BSSID TEXT, GroupId INTEGER);
