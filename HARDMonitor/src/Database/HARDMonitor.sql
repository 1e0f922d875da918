-- HARDMonitor database: computers to watch, what is logged for each, and the operation types (formulas) that can be logged.
-- Every computer also gets a log table named by its identificator (CaptureMoment, then one column per read column),
-- made when its log settings are saved.
CREATE TABLE dbo.tblComputers (
    ID int IDENTITY(1,1) PRIMARY KEY,
    ComputerIdentificator nvarchar(255) NOT NULL UNIQUE,
    Domain nvarchar(255) NULL,
    Username nvarchar(255) NULL,
    Password nvarchar(255) NULL,
    UseKerberos bit NOT NULL DEFAULT 0
)
GO
CREATE TABLE dbo.tblOperationTypes (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Description nvarchar(255) NOT NULL UNIQUE,
    Formula nvarchar(1000) NOT NULL,
    BaseReadColumnName nvarchar(100) NOT NULL
)
GO
CREATE TABLE dbo.tblLogSettings (
    ID int IDENTITY(1,1) PRIMARY KEY,
    ComputerToLogID int NOT NULL REFERENCES dbo.tblComputers (ID),
    OperationTypeID int NOT NULL REFERENCES dbo.tblOperationTypes (ID),
    ComponentName nvarchar(255) NOT NULL,
    ComponentInstancePath nvarchar(1000) NOT NULL,
    ReadColumnName nvarchar(100) NOT NULL,
    GraphColumnName nvarchar(500) NOT NULL
)
GO
CREATE PROCEDURE dbo.GetIDForComputerIdentificator
    @ComputerIdentificator nvarchar(255)
AS
    SELECT ID FROM dbo.tblComputers WHERE ComputerIdentificator = @ComputerIdentificator
GO
CREATE PROCEDURE dbo.GetGraphColumnNameFromCompIDAndReadColumnName
    @ComputerIdentifier nvarchar(255),
    @ReadColumnName nvarchar(100)
AS
    SELECT tblLogSettings.GraphColumnName FROM dbo.tblLogSettings
    INNER JOIN dbo.tblComputers ON tblComputers.ID = tblLogSettings.ComputerToLogID
    WHERE tblComputers.ComputerIdentificator = @ComputerIdentifier AND tblLogSettings.ReadColumnName = @ReadColumnName
GO
-- Formulas over the WMI raw counters of each component, between two reads.
INSERT INTO dbo.tblOperationTypes (Description, Formula, BaseReadColumnName)
VALUES ('CPU Load (%)', '(1 - (''PercentProcessorTime'' / ''Timestamp_Sys100NS'')) * 100', 'CPULoad');
INSERT INTO dbo.tblOperationTypes (Description, Formula, BaseReadColumnName)
VALUES ('Network Bytes Received (KB/s)', '''BytesReceivedPersec'' / 1024', 'NetworkBytesReceived');
INSERT INTO dbo.tblOperationTypes (Description, Formula, BaseReadColumnName)
VALUES ('Network Bytes Sent (KB/s)', '''BytesSentPersec'' / 1024', 'NetworkBytesSent');
GO
