-- FOAS database, written as plain SQLite SQL (sqlite3 3.40). It stands in for the MS Access
-- (.mdb) database that the code of FOAS reads and writes through the Jet stand-in.
--
-- Declared types follow Access, because the stand-in (Mono.Data.Sqlite) reads values back by
-- declared type:
--   autonumber   ID INTEGER PRIMARY KEY AUTOINCREMENT
--   Yes/No       BIT NOT NULL DEFAULT 0 (Access stores True as -1; the start script adds a trigger
--                per table that keeps every written value at -1/0). DEFAULT -1 where the code
--                inserts a row without the flag and expects it to be true.
--   Date/Time    DATETIME, stored as 'yyyy-MM-dd HH:mm:ss' text
--   Text         VARCHAR(n) COLLATE NOCASE (Access compares text without regard to case)
--   Memo         TEXT COLLATE NOCASE
--   Number       INTEGER, or DOUBLE where decimals are possible
--
-- FOREIGN KEY clauses stand for the Access relationships with enforced referential integrity
-- whose refusal ("The record cannot be deleted or changed because table ... includes related
-- records") the admin pages match with "the record cannot be deleted". Only those are declared.
-- Parent keys that are not the primary key carry a UNIQUE constraint, as SQLite requires.
-- The registers' ck_..._timecheck CHECK constraints stand for the Access constraints whose names
-- the register pages match to say that a time is earlier than the one before it; an empty time passes.
--
-- The saved queries (vw...) that the code reads are views at the end of this file.


-- ---------------------------------------------------------------- lookups and security

-- Every list of the application, told apart by Code: UserRole, DTFormat, Register and SubReg
-- (ParentID = Register row), ACLModule (URL), SCModule, Dept (MailID = department head) and Sect
-- (ParentID = Dept), the master-data lists, RWCS (Name 'ip^url'), SubTypeDef (Name 'code|caption'),
-- VPField (Name 'caption|value'), the MEM_* escalation markers, LIC_MAIL* and LIC_KEY1..4.
CREATE TABLE SubTypes (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Code VARCHAR(50) COLLATE NOCASE,
    Name VARCHAR(255) COLLATE NOCASE,
    SortNo INTEGER DEFAULT 0, -- Access's default for a number; admin/UserRoles inserts roles without it
    ParentID INTEGER,
    IsActive BIT NOT NULL DEFAULT -1,
    IsDefault BIT NOT NULL DEFAULT 0,
    IsEditable BIT NOT NULL DEFAULT 0,
    IsDeletable BIT NOT NULL DEFAULT 0,
    IsSystem BIT NOT NULL DEFAULT 0,
    DefaultModuleID INTEGER,
    URL VARCHAR(255) COLLATE NOCASE,
    MailID VARCHAR(255) COLLATE NOCASE,
    CreatedBy VARCHAR(50) COLLATE NOCASE,
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME
);
CREATE INDEX SubTypes_Code ON SubTypes (Code, SortNo);

-- Logins. Pwd holds the CogentCrypt cipher text. RoleID -> SubTypes (UserRole): a role that
-- users still have cannot be deleted (admin/UserRoles).
CREATE TABLE UserLogins (
    LoginID VARCHAR(50) COLLATE NOCASE NOT NULL PRIMARY KEY,
    Pwd VARCHAR(255) COLLATE NOCASE,
    Name VARCHAR(50) COLLATE NOCASE,
    LastName VARCHAR(50) COLLATE NOCASE,
    RoleID INTEGER REFERENCES SubTypes(ID),
    IsActive BIT NOT NULL DEFAULT 0,
    IsAdmin BIT NOT NULL DEFAULT 0,
    DTFormatID INTEGER,
    CreatedBy VARCHAR(50) COLLATE NOCASE,
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME
);

-- Access rights of a role on a module. admin/UserRoles inserts positionally
-- (insert into ACL values(role, module, 8 flags)), so these ten columns and their order are fixed.
CREATE TABLE ACL (
    RoleID INTEGER,
    ModuleID INTEGER,
    [Enabled] BIT NOT NULL DEFAULT 0,
    [List] BIT NOT NULL DEFAULT 0,
    [View] BIT NOT NULL DEFAULT 0,
    [Insert] BIT NOT NULL DEFAULT 0,
    [Update] BIT NOT NULL DEFAULT 0,
    [Delete] BIT NOT NULL DEFAULT 0,
    [Export] BIT NOT NULL DEFAULT 0,
    [Import] BIT NOT NULL DEFAULT 0
);
CREATE INDEX ACL_Role ON ACL (RoleID, ModuleID);

-- Settings, loaded into Application["Category/Name"]. FieldType txt/num/lst drives admin/Settings;
-- LstSTKey is the SubTypes Code that lists the choices of an 'lst' setting.
CREATE TABLE Config (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Category VARCHAR(50) COLLATE NOCASE,
    Name VARCHAR(100) COLLATE NOCASE,
    [Value] VARCHAR(255) COLLATE NOCASE,
    FieldType VARCHAR(10) COLLATE NOCASE,
    TxtMaxLength INTEGER,
    NumMinValue DOUBLE,
    NumMaxValue DOUBLE,
    LstSTKey VARCHAR(50) COLLATE NOCASE,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME
);

-- Menu entries. ModuleID -> SubTypes (SCModule). The captions of 'Admin Shortcuts' are ACL
-- module names; those of 'Report Shortcuts' give the ACL module '<caption> report'.
CREATE TABLE Shortcuts (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Caption VARCHAR(100) COLLATE NOCASE,
    URL VARCHAR(255) COLLATE NOCASE,
    ModuleID INTEGER,
    SortNo INTEGER
);

-- User defined fields of a register. RegID -> SubTypes (ACLModule '<X> Register'); Code UDF1..UDFn
-- names the register table's column; Type Text/List/Date/DateTime; DropDownKey a SubTypes Code.
CREATE TABLE UdfDefs (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    RegID INTEGER,
    Code VARCHAR(10) COLLATE NOCASE,
    Caption VARCHAR(50) COLLATE NOCASE,
    Type VARCHAR(20) COLLATE NOCASE,
    DropDownKey VARCHAR(50) COLLATE NOCASE,
    IsActive BIT NOT NULL DEFAULT 0,
    SortNo INTEGER,
    MaxSize INTEGER
);

-- Columns of the General reports. RegID -> SubTypes (ACLModule '<X> Register'). FieldExp is an SQL
-- expression over the aliases of reports/ReportPreview's FROM clause; DisplayName its caption
-- ('<%SUB_REG_CAPTION%>' = setting system/SubRegister_Label_Caption); FieldType Text/Date/DateTime
-- (List only for UDF rows, which carry UDF_FieldName).
CREATE TABLE ReportsConfig (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    RegID INTEGER,
    FieldExp VARCHAR(255) COLLATE NOCASE,
    DisplayName VARCHAR(100) COLLATE NOCASE,
    Width INTEGER,
    SortNo INTEGER,
    SortNo_Org INTEGER,
    IsActive BIT NOT NULL DEFAULT 0,
    IncludedInReport BIT NOT NULL DEFAULT 0,
    UDF_FieldName VARCHAR(10) COLLATE NOCASE,
    FieldType VARCHAR(20) COLLATE NOCASE
);

-- Visitor pass templates (admin/VPDesigner, PopupPrint prints the IsSelected one).
CREATE TABLE VisitorPassDesigner (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name VARCHAR(50) COLLATE NOCASE,
    Description VARCHAR(255) COLLATE NOCASE,
    Dimension VARCHAR(50) COLLATE NOCASE,
    ColCount INTEGER,
    RowCount INTEGER,
    TopMargin INTEGER,
    LeftMargin INTEGER,
    SignImgHeight INTEGER,
    SignImgWidth INTEGER,
    VisitorImgHeight INTEGER,
    VisitorImgWidth INTEGER,
    LogoHeight INTEGER,
    LogoWidth INTEGER,
    MaxChars INTEGER,
    CellSpacing INTEGER,
    CellPadding INTEGER,
    LabelIndent INTEGER,
    FieldIndent INTEGER,
    IsActive BIT NOT NULL DEFAULT 0,
    CellBorder BIT NOT NULL DEFAULT 0,
    WrapText BIT NOT NULL DEFAULT 0,
    IsDefault BIT NOT NULL DEFAULT 0,
    IsSelected BIT NOT NULL DEFAULT 0,
    CreatedBy VARCHAR(50) COLLATE NOCASE,
    CreatedOn DATETIME
);

-- Cells of a template. VPDesigner inserts positionally: values(ID, RowNo, ColNo, DataKind, DataValue).
-- ID is the template's ID; RowNo/ColNo -1 mark column widths/row heights (DataKind HW);
-- DataKind HW/C/R/F/HA/VA/S; DataValue is text (summed with CInt).
CREATE TABLE VisitorPassDetails (
    ID INTEGER,
    RowNo INTEGER,
    ColNo INTEGER,
    DataKind VARCHAR(5) COLLATE NOCASE,
    DataValue VARCHAR(255) COLLATE NOCASE
);
CREATE INDEX VisitorPassDetails_ID ON VisitorPassDetails (ID, DataKind);

-- ---------------------------------------------------------------- master data

CREATE TABLE Company (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    CompanyName VARCHAR(100) COLLATE NOCASE,
    AddressLine1 VARCHAR(255) COLLATE NOCASE,
    AddressLine2 VARCHAR(255) COLLATE NOCASE,
    City VARCHAR(50) COLLATE NOCASE,
    PIN VARCHAR(20) COLLATE NOCASE,
    Type INTEGER,
    Category INTEGER,
    [Group] INTEGER,
    Contact1 INTEGER,
    Contact2 INTEGER,
    Phone1 VARCHAR(50) COLLATE NOCASE,
    Phone2 VARCHAR(50) COLLATE NOCASE,
    Fax VARCHAR(50) COLLATE NOCASE,
    Email VARCHAR(100) COLLATE NOCASE,
    Website VARCHAR(100) COLLATE NOCASE,
    IsActive BIT NOT NULL DEFAULT 0,
    CreatedBy VARCHAR(50) COLLATE NOCASE,
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME
);

-- CompanyID -> Company: a company with contacts cannot be deleted (admin/company).
CREATE TABLE Contacts (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    FirstName VARCHAR(50) COLLATE NOCASE,
    LastName VARCHAR(50) COLLATE NOCASE,
    Designation INTEGER,
    PhoneHome VARCHAR(50) COLLATE NOCASE,
    PhoneWork VARCHAR(50) COLLATE NOCASE,
    PhoneMobile VARCHAR(50) COLLATE NOCASE,
    Fax VARCHAR(50) COLLATE NOCASE,
    Mail1 VARCHAR(100) COLLATE NOCASE,
    Mail2 VARCHAR(100) COLLATE NOCASE,
    CompanyID INTEGER REFERENCES Company(ID),
    Remarks TEXT COLLATE NOCASE,
    IsActive BIT NOT NULL DEFAULT 0,
    CreatedBy VARCHAR(50) COLLATE NOCASE,
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME
);

CREATE TABLE Employees (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Code VARCHAR(50) COLLATE NOCASE,
    Name VARCHAR(50) COLLATE NOCASE,
    LastName VARCHAR(50) COLLATE NOCASE,
    FatherName VARCHAR(100) COLLATE NOCASE,
    Address VARCHAR(255) COLLATE NOCASE,
    MailID1 VARCHAR(100) COLLATE NOCASE,
    MailID2 VARCHAR(100) COLLATE NOCASE,
    Category INTEGER,
    DeptID INTEGER,
    SectID INTEGER,
    BGrpID INTEGER,
    ReportsToID INTEGER,
    IsActive BIT NOT NULL DEFAULT 0,
    IsAuthorizer BIT NOT NULL DEFAULT 0,
    CreatedBy VARCHAR(50) COLLATE NOCASE,
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME
);
CREATE INDEX Employees_Code ON Employees (Code);

CREATE TABLE NonEmployees (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    TokenNo VARCHAR(50) COLLATE NOCASE UNIQUE,
    Name VARCHAR(50) COLLATE NOCASE,
    LastName VARCHAR(50) COLLATE NOCASE,
    FatherName VARCHAR(100) COLLATE NOCASE,
    Address VARCHAR(255) COLLATE NOCASE,
    City VARCHAR(50) COLLATE NOCASE,
    DOB DATETIME,
    DeptID INTEGER,
    SectID INTEGER,
    BldgID INTEGER,
    FloorID INTEGER,
    Category INTEGER,
    BGrpID INTEGER,
    SRegID INTEGER,
    IsActive BIT NOT NULL DEFAULT 0,
    ValidFrom DATETIME,
    ValidTo DATETIME,
    Remarks TEXT COLLATE NOCASE,
    ImageFileExtn VARCHAR(10) COLLATE NOCASE,
    CreatedBy VARCHAR(50) COLLATE NOCASE,
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME
);

CREATE TABLE ContractWorkers (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    TokenNo VARCHAR(50) COLLATE NOCASE UNIQUE,
    Name VARCHAR(50) COLLATE NOCASE,
    LastName VARCHAR(50) COLLATE NOCASE,
    FatherName VARCHAR(100) COLLATE NOCASE,
    Address VARCHAR(255) COLLATE NOCASE,
    City VARCHAR(50) COLLATE NOCASE,
    DOB DATETIME,
    DeptID INTEGER,
    SectID INTEGER,
    BldgID INTEGER,
    FloorID INTEGER,
    Category INTEGER,
    BGrpID INTEGER,
    SRegID INTEGER,
    IsActive BIT NOT NULL DEFAULT 0,
    ValidFrom DATETIME,
    ValidTo DATETIME,
    Remarks TEXT COLLATE NOCASE,
    ImageFileExtn VARCHAR(10) COLLATE NOCASE,
    CreatedBy VARCHAR(50) COLLATE NOCASE,
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME
);

-- Materials and assets. AssetOwner -> Employees.ID.
CREATE TABLE Materials (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Code VARCHAR(50) COLLATE NOCASE,
    Description VARCHAR(255) COLLATE NOCASE,
    Rate DOUBLE,
    Type INTEGER,
    Category INTEGER,
    [Group] INTEGER,
    Make INTEGER,
    AssetGroup INTEGER,
    AssetType INTEGER,
    AssetID VARCHAR(50) COLLATE NOCASE,
    AssetOwner INTEGER,
    IsActive BIT NOT NULL DEFAULT 0,
    CreatedBy VARCHAR(50) COLLATE NOCASE,
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME
);

CREATE TABLE Vehicles (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    RegNo VARCHAR(50) COLLATE NOCASE,
    Type INTEGER,
    Make VARCHAR(50) COLLATE NOCASE,
    Color VARCHAR(50) COLLATE NOCASE,
    [Year] VARCHAR(10) COLLATE NOCASE,
    Remarks VARCHAR(255) COLLATE NOCASE,
    IsActive BIT NOT NULL DEFAULT 0,
    CreatedBy VARCHAR(50) COLLATE NOCASE,
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME
);

-- ---------------------------------------------------------------- registers
-- Every register carries UDF1..UDF10 (text; a List UDF stores the SubTypes ID as text).
-- CreatedBy -> UserLogins: a login that has made register entries cannot be deleted (admin/Users).

-- Visits and appointments (IsAppointment). CardNo is the pass number (a bare number when
-- generated). ContactID -> Contacts and CompanyID -> Company: contacts and companies that visits
-- refer to cannot be deleted (admin/Contacts, admin/company). Lookup IDs point into SubTypes.
CREATE TABLE VisitorRegister (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    CardNo VARCHAR(50) COLLATE NOCASE,
    SRegID INTEGER,
    ContactID INTEGER REFERENCES Contacts(ID),
    CompanyID INTEGER REFERENCES Company(ID),
    ToMeetPersonID INTEGER,
    ToMeetPersonName VARCHAR(100) COLLATE NOCASE,
    VehicleNo VARCHAR(50) COLLATE NOCASE,
    Purpose INTEGER,
    DeptID INTEGER,
    SectID INTEGER,
    [Floor] INTEGER,
    Building INTEGER,
    VisitorType INTEGER,
    SecureArea INTEGER,
    PersonCount INTEGER,
    Remarks VARCHAR(255) COLLATE NOCASE,
    DateTimeIn DATETIME,
    DateTimeOutExpected DATETIME,
    DateTimeOut DATETIME,
    DateTimeInExpected DATETIME,
    IsAppointment BIT NOT NULL DEFAULT 0,
    AppointmentCreatedBy VARCHAR(50) COLLATE NOCASE,
    AppointmentCreatedOn DATETIME,
    ImageFileName VARCHAR(255) COLLATE NOCASE,
    SignatureImageFileName VARCHAR(255) COLLATE NOCASE,
    CreatedBy VARCHAR(50) COLLATE NOCASE REFERENCES UserLogins(LoginID),
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME,
    UDF1 VARCHAR(255) COLLATE NOCASE,
    UDF2 VARCHAR(255) COLLATE NOCASE,
    UDF3 VARCHAR(255) COLLATE NOCASE,
    UDF4 VARCHAR(255) COLLATE NOCASE,
    UDF5 VARCHAR(255) COLLATE NOCASE,
    UDF6 VARCHAR(255) COLLATE NOCASE,
    UDF7 VARCHAR(255) COLLATE NOCASE,
    UDF8 VARCHAR(255) COLLATE NOCASE,
    UDF9 VARCHAR(255) COLLATE NOCASE,
    UDF10 VARCHAR(255) COLLATE NOCASE,
    CONSTRAINT ck_visitorregister_timecheck CHECK (DateTimeOut >= DateTimeIn)
);

-- Items a visitor carries. EID -> VisitorRegister.ID.
CREATE TABLE VisitorItems (
    EID INTEGER,
    SortNo INTEGER,
    ItemID VARCHAR(50) COLLATE NOCASE,
    ItemDesc VARCHAR(255) COLLATE NOCASE,
    Qty DOUBLE,
    IsItemTaken BIT NOT NULL DEFAULT 0
);

-- EmpID -> Employees: employees with entries cannot be deleted (admin/Employees).
CREATE TABLE EmployeeRegister (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SRegID INTEGER,
    EmpID INTEGER REFERENCES Employees(ID),
    DateTimeIn DATETIME,
    DateTimeOut DATETIME,
    Remarks VARCHAR(255) COLLATE NOCASE,
    CreatedBy VARCHAR(50) COLLATE NOCASE REFERENCES UserLogins(LoginID),
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME,
    UDF1 VARCHAR(255) COLLATE NOCASE,
    UDF2 VARCHAR(255) COLLATE NOCASE,
    UDF3 VARCHAR(255) COLLATE NOCASE,
    UDF4 VARCHAR(255) COLLATE NOCASE,
    UDF5 VARCHAR(255) COLLATE NOCASE,
    UDF6 VARCHAR(255) COLLATE NOCASE,
    UDF7 VARCHAR(255) COLLATE NOCASE,
    UDF8 VARCHAR(255) COLLATE NOCASE,
    UDF9 VARCHAR(255) COLLATE NOCASE,
    UDF10 VARCHAR(255) COLLATE NOCASE,
    CONSTRAINT ck_employeeregister_timecheck CHECK (DateTimeOut >= DateTimeIn)
);

-- TokenNo -> NonEmployees.TokenNo: non-employees with entries cannot be deleted.
CREATE TABLE NonEmployeeRegister (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SRegID INTEGER,
    TokenNo VARCHAR(50) COLLATE NOCASE REFERENCES NonEmployees(TokenNo),
    DateTimeIn DATETIME,
    DateTimeOut DATETIME,
    Remarks VARCHAR(255) COLLATE NOCASE,
    CreatedBy VARCHAR(50) COLLATE NOCASE REFERENCES UserLogins(LoginID),
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME,
    UDF1 VARCHAR(255) COLLATE NOCASE,
    UDF2 VARCHAR(255) COLLATE NOCASE,
    UDF3 VARCHAR(255) COLLATE NOCASE,
    UDF4 VARCHAR(255) COLLATE NOCASE,
    UDF5 VARCHAR(255) COLLATE NOCASE,
    UDF6 VARCHAR(255) COLLATE NOCASE,
    UDF7 VARCHAR(255) COLLATE NOCASE,
    UDF8 VARCHAR(255) COLLATE NOCASE,
    UDF9 VARCHAR(255) COLLATE NOCASE,
    UDF10 VARCHAR(255) COLLATE NOCASE,
    CONSTRAINT ck_nonemployeeregister_timecheck CHECK (DateTimeOut >= DateTimeIn)
);

-- TokenNo -> ContractWorkers.TokenNo: contractors with entries cannot be deleted.
CREATE TABLE ContractWorkerRegister (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SRegID INTEGER,
    TokenNo VARCHAR(50) COLLATE NOCASE REFERENCES ContractWorkers(TokenNo),
    DateTimeIn DATETIME,
    DateTimeOut DATETIME,
    Remarks VARCHAR(255) COLLATE NOCASE,
    CreatedBy VARCHAR(50) COLLATE NOCASE REFERENCES UserLogins(LoginID),
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME,
    UDF1 VARCHAR(255) COLLATE NOCASE,
    UDF2 VARCHAR(255) COLLATE NOCASE,
    UDF3 VARCHAR(255) COLLATE NOCASE,
    UDF4 VARCHAR(255) COLLATE NOCASE,
    UDF5 VARCHAR(255) COLLATE NOCASE,
    UDF6 VARCHAR(255) COLLATE NOCASE,
    UDF7 VARCHAR(255) COLLATE NOCASE,
    UDF8 VARCHAR(255) COLLATE NOCASE,
    UDF9 VARCHAR(255) COLLATE NOCASE,
    UDF10 VARCHAR(255) COLLATE NOCASE,
    CONSTRAINT ck_contractworkerregister_timecheck CHECK (DateTimeOut >= DateTimeIn)
);

-- Gate passes. A return (IsReturnEntry) is a further row with the same GPNo, GPDt = return date.
-- TakenByCode / AuthorizedByCode hold Employees.Code.
CREATE TABLE MaterialRegister (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SRegID INTEGER,
    GPNo VARCHAR(50) COLLATE NOCASE,
    GPDt DATETIME,
    DCNo VARCHAR(50) COLLATE NOCASE,
    DCDt DATETIME,
    DueDt DATETIME,
    IsReturnable BIT NOT NULL DEFAULT 0,
    IsReturnEntry BIT NOT NULL DEFAULT 0,
    TakenByCode VARCHAR(50) COLLATE NOCASE,
    AuthorizedByCode VARCHAR(50) COLLATE NOCASE,
    DeptID INTEGER,
    Remarks1 VARCHAR(255) COLLATE NOCASE,
    Remarks2 VARCHAR(255) COLLATE NOCASE,
    CreatedBy VARCHAR(50) COLLATE NOCASE REFERENCES UserLogins(LoginID),
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME,
    UDF1 VARCHAR(255) COLLATE NOCASE,
    UDF2 VARCHAR(255) COLLATE NOCASE,
    UDF3 VARCHAR(255) COLLATE NOCASE,
    UDF4 VARCHAR(255) COLLATE NOCASE,
    UDF5 VARCHAR(255) COLLATE NOCASE,
    UDF6 VARCHAR(255) COLLATE NOCASE,
    UDF7 VARCHAR(255) COLLATE NOCASE,
    UDF8 VARCHAR(255) COLLATE NOCASE,
    UDF9 VARCHAR(255) COLLATE NOCASE,
    UDF10 VARCHAR(255) COLLATE NOCASE
);
CREATE INDEX MaterialRegister_GPNo ON MaterialRegister (GPNo);

-- Lines of a gate pass. EID -> MaterialRegister.ID. A line is either a material (MtrlID, MtrlDesc
-- null or '') or free text (MtrlDesc, MtrlID null). MtrlID -> Materials: materials on a gate pass
-- cannot be deleted (admin/Materials).
CREATE TABLE MaterialRegisterDetail (
    EID INTEGER,
    SLNo INTEGER,
    MtrlID INTEGER REFERENCES Materials(ID),
    MtrlDesc VARCHAR(255) COLLATE NOCASE,
    Qty DOUBLE
);
CREATE INDEX MaterialRegisterDetail_EID ON MaterialRegisterDetail (EID);

-- Keys issued to an employee (EmpID), a contract worker (CWID) or a name. Open while DateTimeIn is
-- null. EmpID -> Employees and CWID -> ContractWorkers (their deletes are refused).
CREATE TABLE KeysRegister (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SRegID INTEGER,
    DeptID INTEGER,
    SectID INTEGER,
    EmpID INTEGER REFERENCES Employees(ID),
    CWID INTEGER REFERENCES ContractWorkers(ID),
    Name VARCHAR(100) COLLATE NOCASE,
    KeyNumbers VARCHAR(255) COLLATE NOCASE,
    KeyCount INTEGER,
    Remarks VARCHAR(255) COLLATE NOCASE,
    DateTimeOut DATETIME,
    DateTimeInExpected DATETIME,
    DateTimeIn DATETIME,
    CreatedBy VARCHAR(50) COLLATE NOCASE REFERENCES UserLogins(LoginID),
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME,
    UDF1 VARCHAR(255) COLLATE NOCASE,
    UDF2 VARCHAR(255) COLLATE NOCASE,
    UDF3 VARCHAR(255) COLLATE NOCASE,
    UDF4 VARCHAR(255) COLLATE NOCASE,
    UDF5 VARCHAR(255) COLLATE NOCASE,
    UDF6 VARCHAR(255) COLLATE NOCASE,
    UDF7 VARCHAR(255) COLLATE NOCASE,
    UDF8 VARCHAR(255) COLLATE NOCASE,
    UDF9 VARCHAR(255) COLLATE NOCASE,
    UDF10 VARCHAR(255) COLLATE NOCASE,
    CONSTRAINT ck_keysregister_timecheck CHECK (DateTimeIn >= DateTimeOut)
);

-- Company vehicles out and back. Open while DateTimeIn is null. VehicleID -> Vehicles,
-- EmpID -> Employees, CWID -> ContractWorkers (their deletes are refused).
CREATE TABLE VehicleRegister (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SRegID INTEGER,
    VehicleID INTEGER REFERENCES Vehicles(ID),
    EmpID INTEGER REFERENCES Employees(ID),
    CWID INTEGER REFERENCES ContractWorkers(ID),
    Name VARCHAR(100) COLLATE NOCASE,
    StartKM DOUBLE,
    EndKM DOUBLE,
    Fuel DOUBLE,
    Purpose VARCHAR(255) COLLATE NOCASE,
    DateTimeOut DATETIME,
    DateTimeInExpected DATETIME,
    DateTimeIn DATETIME,
    CreatedBy VARCHAR(50) COLLATE NOCASE REFERENCES UserLogins(LoginID),
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME,
    UDF1 VARCHAR(255) COLLATE NOCASE,
    UDF2 VARCHAR(255) COLLATE NOCASE,
    UDF3 VARCHAR(255) COLLATE NOCASE,
    UDF4 VARCHAR(255) COLLATE NOCASE,
    UDF5 VARCHAR(255) COLLATE NOCASE,
    UDF6 VARCHAR(255) COLLATE NOCASE,
    UDF7 VARCHAR(255) COLLATE NOCASE,
    UDF8 VARCHAR(255) COLLATE NOCASE,
    UDF9 VARCHAR(255) COLLATE NOCASE,
    UDF10 VARCHAR(255) COLLATE NOCASE,
    CONSTRAINT ck_vehicleregister_timecheck CHECK (DateTimeIn >= DateTimeOut)
);

-- Phone calls. CallForID -> Employees.ID, or CallFor holds a free-text name.
CREATE TABLE CallsRegister (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SRegID INTEGER,
    [DateTime] DATETIME,
    CallForID INTEGER,
    CallFor VARCHAR(100) COLLATE NOCASE,
    CallFrom VARCHAR(100) COLLATE NOCASE,
    CallSubject VARCHAR(255) COLLATE NOCASE,
    CallInfo TEXT COLLATE NOCASE,
    AttendedBy VARCHAR(100) COLLATE NOCASE,
    IsItemMailed BIT NOT NULL DEFAULT 0,
    CreatedBy VARCHAR(50) COLLATE NOCASE REFERENCES UserLogins(LoginID),
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME,
    UDF1 VARCHAR(255) COLLATE NOCASE,
    UDF2 VARCHAR(255) COLLATE NOCASE,
    UDF3 VARCHAR(255) COLLATE NOCASE,
    UDF4 VARCHAR(255) COLLATE NOCASE,
    UDF5 VARCHAR(255) COLLATE NOCASE,
    UDF6 VARCHAR(255) COLLATE NOCASE,
    UDF7 VARCHAR(255) COLLATE NOCASE,
    UDF8 VARCHAR(255) COLLATE NOCASE,
    UDF9 VARCHAR(255) COLLATE NOCASE,
    UDF10 VARCHAR(255) COLLATE NOCASE
);

CREATE TABLE MiscellaneousRegister (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SRegID INTEGER,
    Name VARCHAR(100) COLLATE NOCASE,
    Qty DOUBLE,
    Remarks VARCHAR(255) COLLATE NOCASE,
    DateTimeIn DATETIME,
    DateTimeOut DATETIME,
    CreatedBy VARCHAR(50) COLLATE NOCASE REFERENCES UserLogins(LoginID),
    CreatedOn DATETIME,
    LastModifiedBy VARCHAR(50) COLLATE NOCASE,
    LastModifiedOn DATETIME,
    UDF1 VARCHAR(255) COLLATE NOCASE,
    UDF2 VARCHAR(255) COLLATE NOCASE,
    UDF3 VARCHAR(255) COLLATE NOCASE,
    UDF4 VARCHAR(255) COLLATE NOCASE,
    UDF5 VARCHAR(255) COLLATE NOCASE,
    UDF6 VARCHAR(255) COLLATE NOCASE,
    UDF7 VARCHAR(255) COLLATE NOCASE,
    UDF8 VARCHAR(255) COLLATE NOCASE,
    UDF9 VARCHAR(255) COLLATE NOCASE,
    UDF10 VARCHAR(255) COLLATE NOCASE,
    CONSTRAINT ck_miscellaneousregister_timecheck CHECK (DateTimeOut >= DateTimeIn)
);

-- Mails sent by CodeLibrary/MailEscalations.
CREATE TABLE MailEscalationHistory (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    DT DATETIME,
    [To] TEXT COLLATE NOCASE,
    CC TEXT COLLATE NOCASE,
    BCC TEXT COLLATE NOCASE,
    Subject VARCHAR(255) COLLATE NOCASE,
    Body TEXT COLLATE NOCASE,
    CallRegisterIDs VARCHAR(255) COLLATE NOCASE,
    GpNos VARCHAR(255) COLLATE NOCASE
);

-- ---------------------------------------------------------------- saved queries
-- Columns that are plain table columns keep their declared type (yes/no flags read back as
-- Boolean, dates as DateTime).

-- Rights of every role on every module (admin/UserRoles).
CREATE VIEW vwACL_list AS
SELECT ACL.RoleID AS RoleID,
       R.Name AS RoleName,
       ACL.ModuleID AS ModuleID,
       M.Name AS ModuleName,
       M.SortNo AS SortNo,
       ACL.[Enabled] AS [Enabled],
       ACL.[List] AS [List],
       ACL.[View] AS [View],
       ACL.[Insert] AS [Insert],
       ACL.[Update] AS [Update],
       ACL.[Delete] AS [Delete],
       ACL.[Export] AS [Export],
       ACL.[Import] AS [Import]
FROM ACL
INNER JOIN SubTypes R ON R.ID = ACL.RoleID
INNER JOIN SubTypes M ON M.ID = ACL.ModuleID;

-- Miscellaneous register with its sub-register name (registers/Miscellaneous*).
CREATE VIEW vwMiscellaneousregister_List AS
SELECT M.ID AS ID, M.SRegID AS SRegID, M.Name AS Name, M.Qty AS Qty, M.Remarks AS Remarks,
       M.DateTimeIn AS DateTimeIn, M.DateTimeOut AS DateTimeOut,
       M.CreatedBy AS CreatedBy, M.CreatedOn AS CreatedOn,
       M.LastModifiedBy AS LastModifiedBy, M.LastModifiedOn AS LastModifiedOn,
       M.UDF1 AS UDF1,
       M.UDF2 AS UDF2,
       M.UDF3 AS UDF3,
       M.UDF4 AS UDF4,
       M.UDF5 AS UDF5,
       M.UDF6 AS UDF6,
       M.UDF7 AS UDF7,
       M.UDF8 AS UDF8,
       M.UDF9 AS UDF9,
       M.UDF10 AS UDF10,
       S.Name AS SubRegister
FROM MiscellaneousRegister M
LEFT JOIN SubTypes S ON S.ID = M.SRegID;

-- Gate pass lines with the description of a material line taken from Materials.
CREATE VIEW vwMaterialRegisterDetail AS
SELECT D.EID AS EID, D.SLNo AS SLNo, D.MtrlID AS MtrlID,
       CASE WHEN D.MtrlID IS NULL THEN D.MtrlDesc ELSE IFNULL(MT.Description, D.MtrlDesc) END AS MtrlDesc,
       D.Qty AS Qty
FROM MaterialRegisterDetail D
LEFT JOIN Materials MT ON MT.ID = D.MtrlID;

-- Lines sent on a pass (ID = MaterialRegister.ID of the pass) and lines returned (ID = the
-- return entry's MaterialRegister.ID), for the Material report with return details.
CREATE VIEW vwSentMaterials AS
SELECT MR.ID AS ID, D.MtrlID AS MtrlID, D.MtrlDesc AS MtrlDesc, D.Qty AS Qty
FROM MaterialRegister MR
INNER JOIN vwMaterialRegisterDetail D ON D.EID = MR.ID
WHERE MR.IsReturnEntry = 0;

CREATE VIEW vwReturnMaterials AS
SELECT MR.ID AS ID, D.MtrlID AS MtrlID, D.MtrlDesc AS MtrlDesc, D.Qty AS Qty
FROM MaterialRegister MR
INNER JOIN vwMaterialRegisterDetail D ON D.EID = MR.ID
WHERE MR.IsReturnEntry <> 0;

-- Returnable gate passes of the 'Inward' sub-register: per pass (GPNo) and material, the
-- quantity sent, returned so far (return entries with the same GPNo, matched on MtrlID, or on
-- MtrlDesc for free-text lines) and still pending; only lines with a pending quantity.
CREATE VIEW vwMaterialQty_In AS
SELECT S.GPNo AS GPNo, S.MtrlID AS MtrlID, S.MtrlDesc AS MtrlDesc,
       S.QtySent AS QtySent,
       IFNULL(R.QtyRec, 0.0) AS QtyRec,
       S.QtySent - IFNULL(R.QtyRec, 0.0) AS QtyPend
FROM (SELECT MR.GPNo AS GPNo, D.MtrlID AS MtrlID, D.MtrlDesc AS MtrlDesc, SUM(D.Qty) AS QtySent
      FROM (MaterialRegister MR
      INNER JOIN SubTypes SR ON SR.ID = MR.SRegID)
      INNER JOIN vwMaterialRegisterDetail D ON D.EID = MR.ID
      WHERE MR.IsReturnEntry = 0 AND MR.IsReturnable <> 0
        AND SR.Code = 'SubReg' AND SR.Name = 'Inward'
      GROUP BY MR.GPNo, D.MtrlID, D.MtrlDesc) S
LEFT JOIN (SELECT MR.GPNo AS GPNo, D.MtrlID AS MtrlID, D.MtrlDesc AS MtrlDesc, SUM(D.Qty) AS QtyRec
           FROM MaterialRegister MR
           INNER JOIN vwMaterialRegisterDetail D ON D.EID = MR.ID
           WHERE MR.IsReturnEntry <> 0
           GROUP BY MR.GPNo, D.MtrlID, D.MtrlDesc) R
  ON R.GPNo = S.GPNo
 AND ((S.MtrlID IS NOT NULL AND R.MtrlID = S.MtrlID)
   OR (S.MtrlID IS NULL AND R.MtrlID IS NULL AND R.MtrlDesc = S.MtrlDesc))
WHERE S.QtySent - IFNULL(R.QtyRec, 0.0) > 0;

-- Returnable gate passes of the 'Outward' sub-register: per pass (GPNo) and material, the
-- quantity sent, returned so far (return entries with the same GPNo, matched on MtrlID, or on
-- MtrlDesc for free-text lines) and still pending; only lines with a pending quantity.
CREATE VIEW vwMaterialQty_Out AS
SELECT S.GPNo AS GPNo, S.MtrlID AS MtrlID, S.MtrlDesc AS MtrlDesc,
       S.QtySent AS QtySent,
       IFNULL(R.QtyRec, 0.0) AS QtyRec,
       S.QtySent - IFNULL(R.QtyRec, 0.0) AS QtyPend
FROM (SELECT MR.GPNo AS GPNo, D.MtrlID AS MtrlID, D.MtrlDesc AS MtrlDesc, SUM(D.Qty) AS QtySent
      FROM (MaterialRegister MR
      INNER JOIN SubTypes SR ON SR.ID = MR.SRegID)
      INNER JOIN vwMaterialRegisterDetail D ON D.EID = MR.ID
      WHERE MR.IsReturnEntry = 0 AND MR.IsReturnable <> 0
        AND SR.Code = 'SubReg' AND SR.Name = 'Outward'
      GROUP BY MR.GPNo, D.MtrlID, D.MtrlDesc) S
LEFT JOIN (SELECT MR.GPNo AS GPNo, D.MtrlID AS MtrlID, D.MtrlDesc AS MtrlDesc, SUM(D.Qty) AS QtyRec
           FROM MaterialRegister MR
           INNER JOIN vwMaterialRegisterDetail D ON D.EID = MR.ID
           WHERE MR.IsReturnEntry <> 0
           GROUP BY MR.GPNo, D.MtrlID, D.MtrlDesc) R
  ON R.GPNo = S.GPNo
 AND ((S.MtrlID IS NOT NULL AND R.MtrlID = S.MtrlID)
   OR (S.MtrlID IS NULL AND R.MtrlID IS NULL AND R.MtrlDesc = S.MtrlDesc))
WHERE S.QtySent - IFNULL(R.QtyRec, 0.0) > 0;

-- Every returnable gate pass of the 'Inward' sub-register, one row per GPNo (Material General
-- report, returnable).
CREATE VIEW vwMaterialQty_In_All AS
SELECT DISTINCT MR.GPNo AS GPNo
FROM MaterialRegister MR
INNER JOIN SubTypes SR ON SR.ID = MR.SRegID
WHERE MR.IsReturnEntry = 0 AND MR.IsReturnable <> 0
  AND SR.Code = 'SubReg' AND SR.Name = 'Inward';

-- Every returnable gate pass of the 'Outward' sub-register, one row per GPNo (Material General
-- report, returnable).
CREATE VIEW vwMaterialQty_Out_All AS
SELECT DISTINCT MR.GPNo AS GPNo
FROM MaterialRegister MR
INNER JOIN SubTypes SR ON SR.ID = MR.SRegID
WHERE MR.IsReturnEntry = 0 AND MR.IsReturnable <> 0
  AND SR.Code = 'SubReg' AND SR.Name = 'Outward';

