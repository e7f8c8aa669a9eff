-- The database of the loan and collection app (JalbeBex): tables and stored procedures, T-SQL for SQL Server.

CREATE TABLE tbl_Notifications_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    Actions varchar(500),
    DateCreated datetime,
    Module varchar(100),
    Name varchar(200),
    UserId varchar(50),
    isRead varchar(10),
    Reference varchar(100)
)
GO
CREATE TABLE tbl_Status_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    Name varchar(100)
)
GO
CREATE TABLE tbl_UserType_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    UserType varchar(100)
)
GO
CREATE TABLE tbl_FieldOfficer_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    FOID varchar(50),
    Fname varchar(100),
    Mname varchar(100),
    Lname varchar(100),
    Suffix varchar(20)
)
GO
CREATE TABLE tbl_User_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    Username varchar(100),
    Fname varchar(100),
    Mname varchar(100),
    Lname varchar(100),
    Cno varchar(50),
    Address varchar(300),
    Status int,
    UserTypeId int,
    UserId varchar(50),
    ProfilePath varchar(300),
    FOID varchar(50),
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_Module_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    module_name varchar(100),
    module_code varchar(50),
    module_category varchar(100),
    created_by varchar(100),
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_UserModule_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    user_id varchar(50),
    module_code varchar(50),
    CreatedBy varchar(100),
    DateCreated datetime,
    DateUpdated datetime
)
GO

CREATE PROCEDURE sp_NotificationList
AS
SELECT Id, Actions, DateCreated, Module, Name, UserId, isRead, Reference
FROM tbl_Notifications_Model
ORDER BY Id DESC
GO
CREATE PROCEDURE sp_userlist
AS
SELECT tbl_User_Model.Id AS id, tbl_User_Model.Username, tbl_User_Model.Fname, tbl_User_Model.Lname, tbl_User_Model.Mname,
    tbl_User_Model.Cno, tbl_User_Model.Address, tbl_Status_Model.Name AS Status, tbl_UserType_Model.UserType,
    tbl_User_Model.UserTypeId, tbl_User_Model.DateCreated, tbl_User_Model.DateUpdated, tbl_User_Model.UserId,
    tbl_User_Model.ProfilePath, tbl_User_Model.FOID, tbl_FieldOfficer_Model.Fname AS FO_Fname, tbl_FieldOfficer_Model.Lname AS FO_Lname
FROM tbl_User_Model
    LEFT JOIN tbl_Status_Model ON tbl_Status_Model.Id = tbl_User_Model.Status
    LEFT JOIN tbl_UserType_Model ON tbl_UserType_Model.Id = tbl_User_Model.UserTypeId
    LEFT JOIN tbl_FieldOfficer_Model ON tbl_FieldOfficer_Model.FOID = tbl_User_Model.FOID
GO
CREATE PROCEDURE sp_userModuleList
AS
SELECT tbl_Module_Model.module_name, tbl_UserModule_Model.module_code, tbl_Module_Model.module_category,
    CONCAT(tbl_User_Model.Fname, ' ', tbl_User_Model.Lname) AS Fullname, tbl_UserModule_Model.CreatedBy,
    tbl_UserModule_Model.user_id, tbl_UserModule_Model.DateCreated, tbl_UserModule_Model.DateUpdated
FROM tbl_UserModule_Model
    INNER JOIN tbl_Module_Model ON tbl_Module_Model.module_code = tbl_UserModule_Model.module_code
    LEFT JOIN tbl_User_Model ON tbl_User_Model.UserId = tbl_UserModule_Model.user_id
GO
CREATE PROCEDURE sp_modulelist
AS
SELECT module_name, module_code, module_category, created_by, DateCreated, DateUpdated
FROM tbl_Module_Model
GO
