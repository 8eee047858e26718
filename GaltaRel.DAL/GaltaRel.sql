-- =====================================================================================
-- Customers part: tables Customers, CustomerStatus, CustomerDocuments, CustomerMOU and the
-- procedures named by GaltaRel.DAL.Customers, CustomerStatus, CustomerDocuments, CustomerMOU.
-- Status codes (QStatus):
--   insert: 1 inserted, 2 updated, 0 not done (row to update or owning customer not found),
--           3 exists (another customer with the same Email or SSNNo / another status with the
--           same Name);
--   delete / status change / order change: 1 found and done, 0 not found;
--   read by id / SSN / password: 1 found, 0 not found; plain lists: 1 when rows, 0 when none.
-- Uploads: the caller passes in DocumentUrl/ProfileImage the extension (".pdf") or a file name
-- ("name.pdf"), or "NA"/''/NULL when there is no file. With a file the procedure answers
-- "<id><ext>" (e.g. "42.pdf") and stores it; without a file it answers '' and keeps what is stored.
-- =====================================================================================

-- ---------------------------------------------------------------- CustomerStatus
DROP TABLE IF EXISTS CustomerStatus;
CREATE TABLE CustomerStatus (
  Id          BIGINT NOT NULL AUTO_INCREMENT,
  Name        VARCHAR(200) NOT NULL,
  IsActive    TINYINT(1) NOT NULL DEFAULT 1,
  OrderNo     INT NOT NULL DEFAULT 0,
  UpdatedBy   VARCHAR(256) NULL,
  UpdatedDate DATETIME NULL,
  PRIMARY KEY (Id),
  UNIQUE KEY UX_CustomerStatus_Name (Name)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- Customers
DROP TABLE IF EXISTS Customers;
CREATE TABLE Customers (
  CustomerId                 BIGINT NOT NULL AUTO_INCREMENT,
  CustomerNo                 VARCHAR(50) NULL,
  Name                       VARCHAR(200) NULL,
  PhoneNo                    VARCHAR(50) NULL,
  WhatsAppNo                 VARCHAR(50) NULL,
  Email                      VARCHAR(256) NULL,
  Password                   VARCHAR(512) NULL,
  Gender                     VARCHAR(20) NULL,
  DateOfBirth                DATETIME NULL,
  CompanyName                VARCHAR(200) NULL,
  BusinessType               VARCHAR(200) NULL,
  Address1                   VARCHAR(500) NULL,
  Address2                   VARCHAR(500) NULL,
  City                       VARCHAR(100) NULL,
  State                      VARCHAR(100) NULL,
  Country                    VARCHAR(100) NULL,
  ZipCode                    VARCHAR(20) NULL,
  CitizenShip                VARCHAR(100) NULL,
  PassPortNo                 VARCHAR(50) NULL,
  SSNNo                      VARCHAR(50) NULL,
  DrivingNo                  VARCHAR(50) NULL,
  ProfileImage               VARCHAR(256) NULL,
  CustomerStatus             VARCHAR(200) NULL,
  IsActive                   TINYINT(1) NOT NULL DEFAULT 1,
  FailedPasswordAttemptCount INT NOT NULL DEFAULT 0,
  IsLockedOut                TINYINT(1) NOT NULL DEFAULT 0,
  LastPasswordChangedDate    DATETIME NULL,
  LastLoginDate              DATETIME NULL,
  RegistrationDate           DATETIME NULL,
  AcceptedDate               DATETIME NULL,
  IPAddress                  VARCHAR(64) NULL,
  DeviceInfo                 VARCHAR(500) NULL,
  TermsConditions            TINYINT(1) NOT NULL DEFAULT 0,
  Comments                   TEXT NULL,
  InsertedBy                 VARCHAR(256) NULL,
  InsertedDate               DATETIME NULL,
  UpdatedBy                  VARCHAR(256) NULL,
  UpdatedDate                DATETIME NULL,
  PRIMARY KEY (CustomerId),
  KEY IX_Customers_Email (Email),
  KEY IX_Customers_SSNNo (SSNNo),
  KEY IX_Customers_UpdatedDate (UpdatedDate)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- CustomerDocuments
DROP TABLE IF EXISTS CustomerDocuments;
CREATE TABLE CustomerDocuments (
  DocumentId      BIGINT NOT NULL AUTO_INCREMENT,
  CustomerId      BIGINT NOT NULL,
  DocumentName    VARCHAR(256) NULL,
  DocumentUrl     VARCHAR(512) NULL,
  DocumentStatus  VARCHAR(100) NULL,
  RejectionReason VARCHAR(1000) NULL,
  AdminComments   VARCHAR(1000) NULL,
  InsertedBy      VARCHAR(256) NULL,
  InsertedDate    DATETIME NULL,
  UpdatedBy       VARCHAR(256) NULL,
  UpdatedDate     DATETIME NULL,
  PRIMARY KEY (DocumentId),
  KEY IX_CustomerDocuments_CustomerId (CustomerId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- CustomerMOU
DROP TABLE IF EXISTS CustomerMOU;
CREATE TABLE CustomerMOU (
  Id              BIGINT NOT NULL AUTO_INCREMENT,
  CustomerId      BIGINT NOT NULL,
  DocumentUrl     VARCHAR(512) NULL,
  Status          VARCHAR(100) NULL,
  RejectionReason VARCHAR(1000) NULL,
  InsertedBy      VARCHAR(256) NULL,
  InsertedDate    DATETIME NULL,
  UpdatedBy       VARCHAR(256) NULL,
  UpdatedDate     DATETIME NULL,
  PRIMARY KEY (Id),
  KEY IX_CustomerMOU_CustomerId (CustomerId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- =====================================================================================
-- CustomerStatus procedures
-- =====================================================================================

DROP PROCEDURE IF EXISTS CustomerStatusGetList;
DELIMITER //
CREATE PROCEDURE CustomerStatusGetList(OUT QStatus BIGINT)
BEGIN
  -- The active statuses, in their display order (the customer pages' status choices).
  SELECT t.Id, t.Name, t.IsActive, t.OrderNo, t.UpdatedBy, t.UpdatedDate
    FROM CustomerStatus t
   WHERE t.IsActive = 1
   ORDER BY t.OrderNo ASC, t.Name ASC;
  SET QStatus = IF(EXISTS(SELECT 1 FROM CustomerStatus s WHERE s.IsActive = 1), 1, 0);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerStatusInsert;
DELIMITER //
CREATE PROCEDURE CustomerStatusInsert(OUT QStatus BIGINT, IN Id BIGINT, IN Name VARCHAR(200) CHARSET utf8mb4,
  IN IsActive TINYINT(1), IN UpdatedBy VARCHAR(256) CHARSET utf8mb4, IN UpdatedDate DATETIME)
BEGIN
  DECLARE v_date DATETIME DEFAULT IF(UpdatedDate IS NULL OR UpdatedDate < '1900-01-01', UTC_TIMESTAMP(), UpdatedDate);
  SET QStatus = 0;
  IF TRIM(IFNULL(Name, '')) = '' THEN
    SET QStatus = 0;
  ELSEIF EXISTS(SELECT 1 FROM CustomerStatus d WHERE d.Name = TRIM(Name) AND (Id IS NULL OR d.Id <> Id)) THEN
    SET QStatus = 3;
  ELSEIF Id IS NULL THEN
    INSERT INTO CustomerStatus (Name, IsActive, OrderNo, UpdatedBy, UpdatedDate)
    SELECT TRIM(Name), IFNULL(IsActive, 0), IFNULL(MAX(o.OrderNo), 0) + 1, UpdatedBy, v_date
      FROM CustomerStatus o;
    SET QStatus = 1;
  ELSEIF EXISTS(SELECT 1 FROM CustomerStatus e WHERE e.Id = Id) THEN
    -- The data layer sends a false IsActive as NULL.
    UPDATE CustomerStatus t
       SET t.Name = TRIM(Name), t.IsActive = IFNULL(IsActive, 0), t.UpdatedBy = UpdatedBy, t.UpdatedDate = v_date
     WHERE t.Id = Id;
    SET QStatus = 2;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerStatusGetListByVariable;
DELIMITER //
CREATE PROCEDURE CustomerStatusGetListByVariable(IN Search VARCHAR(200) CHARSET utf8mb4, IN Sort VARCHAR(100) CHARSET utf8mb4,
  IN PageNo INT, IN Items INT, OUT Total INT)
BEGIN
  DECLARE v_items INT DEFAULT GREATEST(IFNULL(Items, 25), 0);
  DECLARE v_offset INT DEFAULT (GREATEST(IFNULL(PageNo, 1), 1) - 1) * GREATEST(IFNULL(Items, 25), 0);
  DECLARE v_sort VARCHAR(100) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(Sort, ''));
  DECLARE v_search VARCHAR(200) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(Search, ''));

  SELECT COUNT(*) INTO Total FROM CustomerStatus c
   WHERE v_search = '' OR c.Name LIKE CONCAT('%', v_search, '%') OR c.UpdatedBy LIKE CONCAT('%', v_search, '%');

  SELECT x.RId, x.Id, x.Name, x.IsActive, x.OrderNo, x.UpdatedBy, x.UpdatedDate
    FROM (SELECT t.Id, t.Name, t.IsActive, t.OrderNo, t.UpdatedBy, t.UpdatedDate,
                 ROW_NUMBER() OVER (ORDER BY
                   CASE WHEN v_sort = 'Name ASC' THEN t.Name END ASC,
                   CASE WHEN v_sort = 'Name DESC' THEN t.Name END DESC,
                   CASE WHEN v_sort = 'OrderNo ASC' THEN t.OrderNo END ASC,
                   CASE WHEN v_sort = 'OrderNo DESC' THEN t.OrderNo END DESC,
                   CASE WHEN v_sort = 'IsActive ASC' THEN t.IsActive END ASC,
                   CASE WHEN v_sort = 'IsActive DESC' THEN t.IsActive END DESC,
                   CASE WHEN v_sort = 'Id ASC' THEN t.Id END ASC,
                   CASE WHEN v_sort = 'Id DESC' THEN t.Id END DESC,
                   CASE WHEN v_sort = 'UpdatedBy ASC' THEN t.UpdatedBy END ASC,
                   CASE WHEN v_sort = 'UpdatedBy DESC' THEN t.UpdatedBy END DESC,
                   CASE WHEN v_sort = 'UpdatedDate ASC' THEN t.UpdatedDate END ASC,
                   t.UpdatedDate DESC, t.Id DESC) AS RId
            FROM CustomerStatus t
           WHERE v_search = '' OR t.Name LIKE CONCAT('%', v_search, '%') OR t.UpdatedBy LIKE CONCAT('%', v_search, '%')) x
   ORDER BY x.RId
   LIMIT v_items OFFSET v_offset;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerStatusGetById;
DELIMITER //
CREATE PROCEDURE CustomerStatusGetById(IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  SELECT t.Id, t.Name, t.IsActive, t.OrderNo, t.UpdatedBy, t.UpdatedDate
    FROM CustomerStatus t WHERE t.Id = Id;
  SET QStatus = IF(EXISTS(SELECT 1 FROM CustomerStatus e WHERE e.Id = Id), 1, 0);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerStatusDelete;
DELIMITER //
CREATE PROCEDURE CustomerStatusDelete(IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = 0;
  IF EXISTS(SELECT 1 FROM CustomerStatus e WHERE e.Id = Id) THEN
    DELETE t FROM CustomerStatus t WHERE t.Id = Id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerStatusUpdateOrderBy;
DELIMITER //
CREATE PROCEDURE CustomerStatusUpdateOrderBy(IN Id BIGINT, IN OrderNo BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = 0;
  IF EXISTS(SELECT 1 FROM CustomerStatus e WHERE e.Id = Id) THEN
    UPDATE CustomerStatus t SET t.OrderNo = OrderNo WHERE t.Id = Id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerStatusUpdateStatus;
DELIMITER //
CREATE PROCEDURE CustomerStatusUpdateStatus(IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  -- Toggles IsActive.
  SET QStatus = 0;
  IF EXISTS(SELECT 1 FROM CustomerStatus e WHERE e.Id = Id) THEN
    UPDATE CustomerStatus t SET t.IsActive = IF(t.IsActive = 1, 0, 1), t.UpdatedDate = UTC_TIMESTAMP() WHERE t.Id = Id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- =====================================================================================
-- Customers procedures
-- =====================================================================================

DROP PROCEDURE IF EXISTS CustomersGetList;
DELIMITER //
CREATE PROCEDURE CustomersGetList(OUT QStatus BIGINT)
BEGIN
  SELECT t.* FROM Customers t ORDER BY t.Name ASC, t.CustomerId ASC;
  SET QStatus = IF(EXISTS(SELECT 1 FROM Customers c), 1, 0);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomersInsert;
DELIMITER //
CREATE PROCEDURE CustomersInsert(OUT QStatus BIGINT, INOUT ProfileImage VARCHAR(256) CHARSET utf8mb4, IN CustomerId BIGINT,
  IN CustomerNo VARCHAR(50) CHARSET utf8mb4, IN Name VARCHAR(200) CHARSET utf8mb4, IN PhoneNo VARCHAR(50) CHARSET utf8mb4,
  IN WhatsAppNo VARCHAR(50) CHARSET utf8mb4, IN Email VARCHAR(256) CHARSET utf8mb4, IN Password VARCHAR(512) CHARSET utf8mb4,
  IN Gender VARCHAR(20) CHARSET utf8mb4, IN DateOfBirth DATETIME, IN CompanyName VARCHAR(200) CHARSET utf8mb4,
  IN BusinessType VARCHAR(200) CHARSET utf8mb4, IN Address1 VARCHAR(500) CHARSET utf8mb4, IN Address2 VARCHAR(500) CHARSET utf8mb4,
  IN City VARCHAR(100) CHARSET utf8mb4, IN State VARCHAR(100) CHARSET utf8mb4, IN Country VARCHAR(100) CHARSET utf8mb4,
  IN ZipCode VARCHAR(20) CHARSET utf8mb4, IN CitizenShip VARCHAR(100) CHARSET utf8mb4, IN PassPortNo VARCHAR(50) CHARSET utf8mb4,
  IN SSNNo VARCHAR(50) CHARSET utf8mb4, IN DrivingNo VARCHAR(50) CHARSET utf8mb4, IN CustomerStatus VARCHAR(200) CHARSET utf8mb4,
  IN IsActive TINYINT(1), IN FailedPasswordAttemptCount INT, IN IsLockedOut TINYINT(1),
  IN LastPasswordChangedDate DATETIME, IN LastLoginDate DATETIME, IN RegistrationDate DATETIME, IN AcceptedDate DATETIME,
  IN IPAddress VARCHAR(64) CHARSET utf8mb4, IN DeviceInfo VARCHAR(500) CHARSET utf8mb4, IN TermsConditions TINYINT(1),
  IN Comments TEXT CHARSET utf8mb4, IN InsertedBy VARCHAR(256) CHARSET utf8mb4, IN UpdatedBy VARCHAR(256) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT DEFAULT NULL;
  DECLARE v_in VARCHAR(256) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(ProfileImage, ''));
  DECLARE v_ext VARCHAR(256) CHARSET utf8mb4 DEFAULT NULL;
  DECLARE v_file VARCHAR(256) CHARSET utf8mb4 DEFAULT NULL;

  SET QStatus = 0;
  IF v_in <> '' AND v_in <> 'NA' THEN
    SET v_ext = IF(LOCATE('.', v_in) > 0, CONCAT('.', SUBSTRING_INDEX(v_in, '.', -1)), CONCAT('.', v_in));
  END IF;

  IF EXISTS(SELECT 1 FROM Customers d
             WHERE (CustomerId IS NULL OR d.CustomerId <> CustomerId)
               AND ((IFNULL(Email, '') <> '' AND d.Email = TRIM(Email))
                 OR (IFNULL(SSNNo, '') <> '' AND d.SSNNo = TRIM(SSNNo)))) THEN
    SET QStatus = 3;
  ELSEIF CustomerId IS NULL THEN
    INSERT INTO Customers (CustomerNo, Name, PhoneNo, WhatsAppNo, Email, Password, Gender, DateOfBirth, CompanyName,
      BusinessType, Address1, Address2, City, State, Country, ZipCode, CitizenShip, PassPortNo, SSNNo, DrivingNo,
      CustomerStatus, IsActive, FailedPasswordAttemptCount, IsLockedOut, LastPasswordChangedDate, LastLoginDate,
      RegistrationDate, AcceptedDate, IPAddress, DeviceInfo, TermsConditions, Comments, InsertedBy, InsertedDate,
      UpdatedBy, UpdatedDate)
    VALUES (NULLIF(TRIM(CustomerNo), ''), Name, PhoneNo, WhatsAppNo, TRIM(Email), Password, Gender, DateOfBirth, CompanyName,
      BusinessType, Address1, Address2, City, State, Country, ZipCode, CitizenShip, PassPortNo, TRIM(SSNNo), DrivingNo,
      IFNULL(NULLIF(CustomerStatus, ''), 'New'), IFNULL(IsActive, 0), IFNULL(FailedPasswordAttemptCount, 0),
      IFNULL(IsLockedOut, 0), LastPasswordChangedDate, LastLoginDate, IFNULL(RegistrationDate, UTC_TIMESTAMP()),
      AcceptedDate, IPAddress, DeviceInfo, IFNULL(TermsConditions, 0), Comments, InsertedBy, UTC_TIMESTAMP(),
      UpdatedBy, UTC_TIMESTAMP());
    SET v_id = LAST_INSERT_ID();
    IF v_ext IS NOT NULL THEN
      SET v_file = CONCAT(v_id, v_ext);
    END IF;
    UPDATE Customers t
       SET t.CustomerNo = IFNULL(t.CustomerNo, CONCAT('CUS', LPAD(v_id, 6, '0'))), t.ProfileImage = v_file
     WHERE t.CustomerId = v_id;
    SET QStatus = 1;
  ELSEIF EXISTS(SELECT 1 FROM Customers e WHERE e.CustomerId = CustomerId) THEN
    IF v_ext IS NOT NULL THEN
      SET v_file = CONCAT(CustomerId, v_ext);
    END IF;
    -- Values the form did not carry (NULL) keep what is stored; flags and counts are set as sent.
    UPDATE Customers t
       SET t.CustomerNo = IFNULL(NULLIF(TRIM(CustomerNo), ''), t.CustomerNo),
           t.Name = IFNULL(Name, t.Name), t.PhoneNo = IFNULL(PhoneNo, t.PhoneNo),
           t.WhatsAppNo = IFNULL(WhatsAppNo, t.WhatsAppNo), t.Email = IFNULL(TRIM(Email), t.Email),
           t.Password = IFNULL(Password, t.Password), t.Gender = IFNULL(Gender, t.Gender),
           t.DateOfBirth = IFNULL(DateOfBirth, t.DateOfBirth), t.CompanyName = IFNULL(CompanyName, t.CompanyName),
           t.BusinessType = IFNULL(BusinessType, t.BusinessType), t.Address1 = IFNULL(Address1, t.Address1),
           t.Address2 = IFNULL(Address2, t.Address2), t.City = IFNULL(City, t.City), t.State = IFNULL(State, t.State),
           t.Country = IFNULL(Country, t.Country), t.ZipCode = IFNULL(ZipCode, t.ZipCode),
           t.CitizenShip = IFNULL(CitizenShip, t.CitizenShip), t.PassPortNo = IFNULL(PassPortNo, t.PassPortNo),
           t.SSNNo = IFNULL(TRIM(SSNNo), t.SSNNo), t.DrivingNo = IFNULL(DrivingNo, t.DrivingNo),
           t.ProfileImage = IFNULL(v_file, t.ProfileImage),
           t.CustomerStatus = IFNULL(NULLIF(CustomerStatus, ''), t.CustomerStatus),
           t.IsActive = IFNULL(IsActive, t.IsActive),
           t.FailedPasswordAttemptCount = IFNULL(FailedPasswordAttemptCount, t.FailedPasswordAttemptCount),
           t.IsLockedOut = IFNULL(IsLockedOut, t.IsLockedOut),
           t.LastPasswordChangedDate = IFNULL(LastPasswordChangedDate, t.LastPasswordChangedDate),
           t.LastLoginDate = IFNULL(LastLoginDate, t.LastLoginDate),
           t.RegistrationDate = IFNULL(RegistrationDate, t.RegistrationDate),
           t.AcceptedDate = IFNULL(AcceptedDate, t.AcceptedDate),
           t.IPAddress = IFNULL(IPAddress, t.IPAddress), t.DeviceInfo = IFNULL(DeviceInfo, t.DeviceInfo),
           t.TermsConditions = IFNULL(TermsConditions, t.TermsConditions), t.Comments = IFNULL(Comments, t.Comments),
           t.UpdatedBy = UpdatedBy, t.UpdatedDate = UTC_TIMESTAMP()
     WHERE t.CustomerId = CustomerId;
    SET QStatus = 2;
  END IF;
  SET ProfileImage = IFNULL(v_file, '');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomersGetListByVariable;
DELIMITER //
CREATE PROCEDURE CustomersGetListByVariable(IN Search VARCHAR(200) CHARSET utf8mb4, IN Sort VARCHAR(100) CHARSET utf8mb4,
  IN PageNo INT, IN Items INT, OUT Total INT)
BEGIN
  DECLARE v_items INT DEFAULT GREATEST(IFNULL(Items, 25), 0);
  DECLARE v_offset INT DEFAULT (GREATEST(IFNULL(PageNo, 1), 1) - 1) * GREATEST(IFNULL(Items, 25), 0);
  DECLARE v_sort VARCHAR(100) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(Sort, ''));
  DECLARE v_search VARCHAR(200) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(Search, ''));

  SELECT COUNT(*) INTO Total FROM Customers c
   WHERE v_search = '' OR c.CustomerNo LIKE CONCAT('%', v_search, '%') OR c.Name LIKE CONCAT('%', v_search, '%')
      OR c.Email LIKE CONCAT('%', v_search, '%') OR c.PhoneNo LIKE CONCAT('%', v_search, '%')
      OR c.CompanyName LIKE CONCAT('%', v_search, '%') OR c.SSNNo LIKE CONCAT('%', v_search, '%')
      OR c.City LIKE CONCAT('%', v_search, '%') OR c.CustomerStatus LIKE CONCAT('%', v_search, '%');

  SELECT x.* FROM (
    SELECT t.*, ROW_NUMBER() OVER (ORDER BY
             CASE WHEN v_sort = 'CustomerNo ASC' THEN t.CustomerNo END ASC,
             CASE WHEN v_sort = 'CustomerNo DESC' THEN t.CustomerNo END DESC,
             CASE WHEN v_sort = 'Name ASC' THEN t.Name END ASC,
             CASE WHEN v_sort = 'Name DESC' THEN t.Name END DESC,
             CASE WHEN v_sort = 'Email ASC' THEN t.Email END ASC,
             CASE WHEN v_sort = 'Email DESC' THEN t.Email END DESC,
             CASE WHEN v_sort = 'PhoneNo ASC' THEN t.PhoneNo END ASC,
             CASE WHEN v_sort = 'PhoneNo DESC' THEN t.PhoneNo END DESC,
             CASE WHEN v_sort = 'CompanyName ASC' THEN t.CompanyName END ASC,
             CASE WHEN v_sort = 'CompanyName DESC' THEN t.CompanyName END DESC,
             CASE WHEN v_sort = 'SSNNo ASC' THEN t.SSNNo END ASC,
             CASE WHEN v_sort = 'SSNNo DESC' THEN t.SSNNo END DESC,
             CASE WHEN v_sort = 'City ASC' THEN t.City END ASC,
             CASE WHEN v_sort = 'City DESC' THEN t.City END DESC,
             CASE WHEN v_sort = 'CustomerStatus ASC' THEN t.CustomerStatus END ASC,
             CASE WHEN v_sort = 'CustomerStatus DESC' THEN t.CustomerStatus END DESC,
             CASE WHEN v_sort = 'IsActive ASC' THEN t.IsActive END ASC,
             CASE WHEN v_sort = 'IsActive DESC' THEN t.IsActive END DESC,
             CASE WHEN v_sort = 'CustomerId ASC' THEN t.CustomerId END ASC,
             CASE WHEN v_sort = 'CustomerId DESC' THEN t.CustomerId END DESC,
             CASE WHEN v_sort = 'RegistrationDate ASC' THEN t.RegistrationDate END ASC,
             CASE WHEN v_sort = 'RegistrationDate DESC' THEN t.RegistrationDate END DESC,
             CASE WHEN v_sort = 'InsertedDate ASC' THEN t.InsertedDate END ASC,
             CASE WHEN v_sort = 'InsertedDate DESC' THEN t.InsertedDate END DESC,
             CASE WHEN v_sort = 'UpdatedDate ASC' THEN t.UpdatedDate END ASC,
             t.UpdatedDate DESC, t.CustomerId DESC) AS RId
      FROM Customers t
     WHERE v_search = '' OR t.CustomerNo LIKE CONCAT('%', v_search, '%') OR t.Name LIKE CONCAT('%', v_search, '%')
        OR t.Email LIKE CONCAT('%', v_search, '%') OR t.PhoneNo LIKE CONCAT('%', v_search, '%')
        OR t.CompanyName LIKE CONCAT('%', v_search, '%') OR t.SSNNo LIKE CONCAT('%', v_search, '%')
        OR t.City LIKE CONCAT('%', v_search, '%') OR t.CustomerStatus LIKE CONCAT('%', v_search, '%')) x
   ORDER BY x.RId
   LIMIT v_items OFFSET v_offset;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomersGetById;
DELIMITER //
CREATE PROCEDURE CustomersGetById(IN CustomerId BIGINT, OUT QStatus BIGINT)
BEGIN
  SELECT t.* FROM Customers t WHERE t.CustomerId = CustomerId;
  SET QStatus = IF(EXISTS(SELECT 1 FROM Customers e WHERE e.CustomerId = CustomerId), 1, 0);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomersGetPassword;
DELIMITER //
CREATE PROCEDURE CustomersGetPassword(IN CustomerId BIGINT, OUT QStatus BIGINT)
BEGIN
  SELECT t.CustomerId, t.Password FROM Customers t WHERE t.CustomerId = CustomerId;
  SET QStatus = IF(EXISTS(SELECT 1 FROM Customers e WHERE e.CustomerId = CustomerId), 1, 0);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomersGetSSNNO;
DELIMITER //
CREATE PROCEDURE CustomersGetSSNNO(IN SSNNO VARCHAR(50) CHARSET utf8mb4, OUT QStatus BIGINT)
BEGIN
  SELECT t.* FROM Customers t WHERE t.SSNNo = TRIM(SSNNO) ORDER BY t.CustomerId LIMIT 1;
  SET QStatus = IF(EXISTS(SELECT 1 FROM Customers e WHERE e.SSNNo = TRIM(SSNNO)), 1, 0);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomersDelete;
DELIMITER //
CREATE PROCEDURE CustomersDelete(IN CustomerId BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = 0;
  IF EXISTS(SELECT 1 FROM Customers e WHERE e.CustomerId = CustomerId) THEN
    DELETE d FROM CustomerDocuments d WHERE d.CustomerId = CustomerId;
    DELETE m FROM CustomerMOU m WHERE m.CustomerId = CustomerId;
    DELETE t FROM Customers t WHERE t.CustomerId = CustomerId;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomersUpdateStatus;
DELIMITER //
CREATE PROCEDURE CustomersUpdateStatus(IN CustomerId BIGINT, OUT QStatus BIGINT, IN Status VARCHAR(200) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(256) CHARSET utf8mb4)
BEGIN
  SET QStatus = 0;
  IF EXISTS(SELECT 1 FROM Customers e WHERE e.CustomerId = CustomerId) THEN
    UPDATE Customers t
       SET t.CustomerStatus = Status,
           t.AcceptedDate = IF(Status = 'Login Approved' AND t.AcceptedDate IS NULL, UTC_TIMESTAMP(), t.AcceptedDate),
           t.UpdatedBy = UpdatedBy, t.UpdatedDate = UTC_TIMESTAMP()
     WHERE t.CustomerId = CustomerId;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomersExportExcel;
DELIMITER //
CREATE PROCEDURE CustomersExportExcel(IN Search VARCHAR(200) CHARSET utf8mb4, IN Sort VARCHAR(100) CHARSET utf8mb4, OUT Total INT)
BEGIN
  -- The whole filtered list, in the list's order, without the password.
  DECLARE v_sort VARCHAR(100) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(Sort, ''));
  DECLARE v_search VARCHAR(200) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(Search, ''));

  SELECT COUNT(*) INTO Total FROM Customers c
   WHERE v_search = '' OR c.CustomerNo LIKE CONCAT('%', v_search, '%') OR c.Name LIKE CONCAT('%', v_search, '%')
      OR c.Email LIKE CONCAT('%', v_search, '%') OR c.PhoneNo LIKE CONCAT('%', v_search, '%')
      OR c.CompanyName LIKE CONCAT('%', v_search, '%') OR c.SSNNo LIKE CONCAT('%', v_search, '%')
      OR c.City LIKE CONCAT('%', v_search, '%') OR c.CustomerStatus LIKE CONCAT('%', v_search, '%');

  SELECT t.CustomerNo, t.Name, t.Email, t.PhoneNo, t.WhatsAppNo, t.Gender, t.DateOfBirth, t.CompanyName, t.BusinessType,
         t.Address1, t.Address2, t.City, t.State, t.Country, t.ZipCode, t.CitizenShip, t.PassPortNo, t.SSNNo, t.DrivingNo,
         t.CustomerStatus, t.IsActive, t.RegistrationDate, t.AcceptedDate, t.Comments, t.InsertedBy, t.InsertedDate,
         t.UpdatedBy, t.UpdatedDate
    FROM Customers t
   WHERE v_search = '' OR t.CustomerNo LIKE CONCAT('%', v_search, '%') OR t.Name LIKE CONCAT('%', v_search, '%')
      OR t.Email LIKE CONCAT('%', v_search, '%') OR t.PhoneNo LIKE CONCAT('%', v_search, '%')
      OR t.CompanyName LIKE CONCAT('%', v_search, '%') OR t.SSNNo LIKE CONCAT('%', v_search, '%')
      OR t.City LIKE CONCAT('%', v_search, '%') OR t.CustomerStatus LIKE CONCAT('%', v_search, '%')
   ORDER BY
     CASE WHEN v_sort = 'CustomerNo ASC' THEN t.CustomerNo END ASC,
     CASE WHEN v_sort = 'CustomerNo DESC' THEN t.CustomerNo END DESC,
     CASE WHEN v_sort = 'Name ASC' THEN t.Name END ASC,
     CASE WHEN v_sort = 'Name DESC' THEN t.Name END DESC,
     CASE WHEN v_sort = 'Email ASC' THEN t.Email END ASC,
     CASE WHEN v_sort = 'Email DESC' THEN t.Email END DESC,
     CASE WHEN v_sort = 'PhoneNo ASC' THEN t.PhoneNo END ASC,
     CASE WHEN v_sort = 'PhoneNo DESC' THEN t.PhoneNo END DESC,
     CASE WHEN v_sort = 'CompanyName ASC' THEN t.CompanyName END ASC,
     CASE WHEN v_sort = 'CompanyName DESC' THEN t.CompanyName END DESC,
     CASE WHEN v_sort = 'SSNNo ASC' THEN t.SSNNo END ASC,
     CASE WHEN v_sort = 'SSNNo DESC' THEN t.SSNNo END DESC,
     CASE WHEN v_sort = 'City ASC' THEN t.City END ASC,
     CASE WHEN v_sort = 'City DESC' THEN t.City END DESC,
     CASE WHEN v_sort = 'CustomerStatus ASC' THEN t.CustomerStatus END ASC,
     CASE WHEN v_sort = 'CustomerStatus DESC' THEN t.CustomerStatus END DESC,
     CASE WHEN v_sort = 'IsActive ASC' THEN t.IsActive END ASC,
     CASE WHEN v_sort = 'IsActive DESC' THEN t.IsActive END DESC,
     CASE WHEN v_sort = 'CustomerId ASC' THEN t.CustomerId END ASC,
     CASE WHEN v_sort = 'CustomerId DESC' THEN t.CustomerId END DESC,
     CASE WHEN v_sort = 'RegistrationDate ASC' THEN t.RegistrationDate END ASC,
     CASE WHEN v_sort = 'RegistrationDate DESC' THEN t.RegistrationDate END DESC,
     CASE WHEN v_sort = 'InsertedDate ASC' THEN t.InsertedDate END ASC,
     CASE WHEN v_sort = 'InsertedDate DESC' THEN t.InsertedDate END DESC,
     CASE WHEN v_sort = 'UpdatedDate ASC' THEN t.UpdatedDate END ASC,
     t.UpdatedDate DESC, t.CustomerId DESC;
END //
DELIMITER ;

-- =====================================================================================
-- CustomerDocuments procedures
-- =====================================================================================

DROP PROCEDURE IF EXISTS CustomerDocumentsInsert;
DELIMITER //
CREATE PROCEDURE CustomerDocumentsInsert(OUT QStatus BIGINT, IN DocumentId BIGINT, IN CustomerId BIGINT,
  IN DocumentName VARCHAR(256) CHARSET utf8mb4, INOUT DocumentUrl VARCHAR(512) CHARSET utf8mb4,
  IN DocumentStatus VARCHAR(100) CHARSET utf8mb4, IN RejectionReason VARCHAR(1000) CHARSET utf8mb4,
  IN AdminComments VARCHAR(1000) CHARSET utf8mb4, IN InsertedBy VARCHAR(256) CHARSET utf8mb4, IN InsertedDate DATETIME,
  IN UpdatedBy VARCHAR(256) CHARSET utf8mb4, IN UpdatedDate DATETIME)
BEGIN
  DECLARE v_id BIGINT DEFAULT NULL;
  DECLARE v_in VARCHAR(512) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(DocumentUrl, ''));
  DECLARE v_ext VARCHAR(512) CHARSET utf8mb4 DEFAULT NULL;
  DECLARE v_file VARCHAR(512) CHARSET utf8mb4 DEFAULT NULL;
  DECLARE v_ins DATETIME DEFAULT IF(InsertedDate IS NULL OR InsertedDate < '1900-01-01', UTC_TIMESTAMP(), InsertedDate);
  DECLARE v_upd DATETIME DEFAULT IF(UpdatedDate IS NULL OR UpdatedDate < '1900-01-01', UTC_TIMESTAMP(), UpdatedDate);

  SET QStatus = 0;
  IF v_in <> '' AND v_in <> 'NA' THEN
    SET v_ext = IF(LOCATE('.', v_in) > 0, CONCAT('.', SUBSTRING_INDEX(v_in, '.', -1)), CONCAT('.', v_in));
  END IF;

  IF DocumentId IS NULL THEN
    IF EXISTS(SELECT 1 FROM Customers c WHERE c.CustomerId = CustomerId) THEN
      INSERT INTO CustomerDocuments (CustomerId, DocumentName, DocumentUrl, DocumentStatus, RejectionReason, AdminComments,
        InsertedBy, InsertedDate, UpdatedBy, UpdatedDate)
      VALUES (CustomerId, DocumentName, NULL, IFNULL(NULLIF(DocumentStatus, ''), 'Pending'), NULLIF(RejectionReason, ''),
        AdminComments, InsertedBy, v_ins, UpdatedBy, v_upd);
      SET v_id = LAST_INSERT_ID();
      IF v_ext IS NOT NULL THEN
        SET v_file = CONCAT(v_id, v_ext);
        UPDATE CustomerDocuments t SET t.DocumentUrl = v_file WHERE t.DocumentId = v_id;
      END IF;
      SET QStatus = 1;
    END IF;
  ELSEIF EXISTS(SELECT 1 FROM CustomerDocuments e WHERE e.DocumentId = DocumentId) THEN
    IF v_ext IS NOT NULL THEN
      SET v_file = CONCAT(DocumentId, v_ext);
    END IF;
    UPDATE CustomerDocuments t
       SET t.DocumentName = IFNULL(DocumentName, t.DocumentName), t.DocumentUrl = IFNULL(v_file, t.DocumentUrl),
           t.DocumentStatus = IFNULL(NULLIF(DocumentStatus, ''), t.DocumentStatus),
           t.RejectionReason = IFNULL(RejectionReason, t.RejectionReason),
           t.AdminComments = IFNULL(AdminComments, t.AdminComments),
           t.UpdatedBy = UpdatedBy, t.UpdatedDate = v_upd
     WHERE t.DocumentId = DocumentId;
    SET QStatus = 2;
  END IF;
  SET DocumentUrl = IFNULL(v_file, '');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerDocumentsGetListByVariable;
DELIMITER //
CREATE PROCEDURE CustomerDocumentsGetListByVariable(IN CustomerId BIGINT, IN Search VARCHAR(200) CHARSET utf8mb4,
  IN Sort VARCHAR(100) CHARSET utf8mb4, IN PageNo INT, IN Items INT, OUT Total INT)
BEGIN
  -- CustomerId 0 (or NULL) lists the documents of all customers.
  DECLARE v_items INT DEFAULT GREATEST(IFNULL(Items, 25), 0);
  DECLARE v_offset INT DEFAULT (GREATEST(IFNULL(PageNo, 1), 1) - 1) * GREATEST(IFNULL(Items, 25), 0);
  DECLARE v_sort VARCHAR(100) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(Sort, ''));
  DECLARE v_search VARCHAR(200) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(Search, ''));
  DECLARE v_cust BIGINT DEFAULT IFNULL(CustomerId, 0);

  SELECT COUNT(*) INTO Total FROM CustomerDocuments d LEFT JOIN Customers c ON c.CustomerId = d.CustomerId
   WHERE (v_cust = 0 OR d.CustomerId = v_cust)
     AND (v_search = '' OR d.DocumentName LIKE CONCAT('%', v_search, '%') OR d.DocumentStatus LIKE CONCAT('%', v_search, '%')
          OR d.RejectionReason LIKE CONCAT('%', v_search, '%') OR d.AdminComments LIKE CONCAT('%', v_search, '%')
          OR c.Name LIKE CONCAT('%', v_search, '%'));

  SELECT x.* FROM (
    SELECT t.DocumentId, t.CustomerId, t.DocumentName, t.DocumentUrl, t.DocumentStatus, t.RejectionReason, t.AdminComments,
           t.InsertedBy, t.InsertedDate, t.UpdatedBy, t.UpdatedDate, u.Name, u.Email,
           ROW_NUMBER() OVER (ORDER BY
             CASE WHEN v_sort = 'DocumentName ASC' THEN t.DocumentName END ASC,
             CASE WHEN v_sort = 'DocumentName DESC' THEN t.DocumentName END DESC,
             CASE WHEN v_sort = 'DocumentStatus ASC' THEN t.DocumentStatus END ASC,
             CASE WHEN v_sort = 'DocumentStatus DESC' THEN t.DocumentStatus END DESC,
             CASE WHEN v_sort = 'RejectionReason ASC' THEN t.RejectionReason END ASC,
             CASE WHEN v_sort = 'RejectionReason DESC' THEN t.RejectionReason END DESC,
             CASE WHEN v_sort = 'Name ASC' THEN u.Name END ASC,
             CASE WHEN v_sort = 'Name DESC' THEN u.Name END DESC,
             CASE WHEN v_sort = 'DocumentId ASC' THEN t.DocumentId END ASC,
             CASE WHEN v_sort = 'DocumentId DESC' THEN t.DocumentId END DESC,
             CASE WHEN v_sort = 'InsertedDate ASC' THEN t.InsertedDate END ASC,
             CASE WHEN v_sort = 'InsertedDate DESC' THEN t.InsertedDate END DESC,
             CASE WHEN v_sort = 'UpdatedDate ASC' THEN t.UpdatedDate END ASC,
             t.UpdatedDate DESC, t.DocumentId DESC) AS RId
      FROM CustomerDocuments t LEFT JOIN Customers u ON u.CustomerId = t.CustomerId
     WHERE (v_cust = 0 OR t.CustomerId = v_cust)
       AND (v_search = '' OR t.DocumentName LIKE CONCAT('%', v_search, '%') OR t.DocumentStatus LIKE CONCAT('%', v_search, '%')
            OR t.RejectionReason LIKE CONCAT('%', v_search, '%') OR t.AdminComments LIKE CONCAT('%', v_search, '%')
            OR u.Name LIKE CONCAT('%', v_search, '%'))) x
   ORDER BY x.RId
   LIMIT v_items OFFSET v_offset;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerDocumentsGetById;
DELIMITER //
CREATE PROCEDURE CustomerDocumentsGetById(IN DocumentId BIGINT, OUT QStatus BIGINT)
BEGIN
  SELECT t.DocumentId, t.CustomerId, t.DocumentName, t.DocumentUrl, t.DocumentStatus, t.RejectionReason, t.AdminComments,
         t.InsertedBy, t.InsertedDate, t.UpdatedBy, t.UpdatedDate, u.Name, u.Email
    FROM CustomerDocuments t LEFT JOIN Customers u ON u.CustomerId = t.CustomerId
   WHERE t.DocumentId = DocumentId;
  SET QStatus = IF(EXISTS(SELECT 1 FROM CustomerDocuments e WHERE e.DocumentId = DocumentId), 1, 0);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerDocumentsDelete;
DELIMITER //
CREATE PROCEDURE CustomerDocumentsDelete(IN DocumentId BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = 0;
  IF EXISTS(SELECT 1 FROM CustomerDocuments e WHERE e.DocumentId = DocumentId) THEN
    DELETE t FROM CustomerDocuments t WHERE t.DocumentId = DocumentId;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerDocumentsUpdateStatus;
DELIMITER //
CREATE PROCEDURE CustomerDocumentsUpdateStatus(IN DocumentId BIGINT, OUT QStatus BIGINT, IN Status VARCHAR(100) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(256) CHARSET utf8mb4, IN RejectionReason VARCHAR(1000) CHARSET utf8mb4)
BEGIN
  SET QStatus = 0;
  IF EXISTS(SELECT 1 FROM CustomerDocuments e WHERE e.DocumentId = DocumentId) THEN
    UPDATE CustomerDocuments t
       SET t.DocumentStatus = Status, t.RejectionReason = NULLIF(RejectionReason, ''),
           t.UpdatedBy = UpdatedBy, t.UpdatedDate = UTC_TIMESTAMP()
     WHERE t.DocumentId = DocumentId;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- =====================================================================================
-- CustomerMOU procedures
-- =====================================================================================

DROP PROCEDURE IF EXISTS CustomerMOUInsert;
DELIMITER //
CREATE PROCEDURE CustomerMOUInsert(OUT QStatus BIGINT, IN Id BIGINT, IN CustomerId BIGINT,
  INOUT DocumentUrl VARCHAR(512) CHARSET utf8mb4, IN InsertedBy VARCHAR(256) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(256) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT DEFAULT NULL;
  DECLARE v_in VARCHAR(512) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(DocumentUrl, ''));
  DECLARE v_ext VARCHAR(512) CHARSET utf8mb4 DEFAULT NULL;
  DECLARE v_file VARCHAR(512) CHARSET utf8mb4 DEFAULT NULL;

  SET QStatus = 0;
  IF v_in <> '' AND v_in <> 'NA' THEN
    SET v_ext = IF(LOCATE('.', v_in) > 0, CONCAT('.', SUBSTRING_INDEX(v_in, '.', -1)), CONCAT('.', v_in));
  END IF;

  IF Id IS NULL THEN
    IF EXISTS(SELECT 1 FROM Customers c WHERE c.CustomerId = CustomerId) THEN
      INSERT INTO CustomerMOU (CustomerId, DocumentUrl, Status, RejectionReason, InsertedBy, InsertedDate, UpdatedBy, UpdatedDate)
      VALUES (CustomerId, NULL, 'Pending', NULL, InsertedBy, UTC_TIMESTAMP(), UpdatedBy, UTC_TIMESTAMP());
      SET v_id = LAST_INSERT_ID();
      IF v_ext IS NOT NULL THEN
        SET v_file = CONCAT(v_id, v_ext);
        UPDATE CustomerMOU t SET t.DocumentUrl = v_file WHERE t.Id = v_id;
      END IF;
      SET QStatus = 1;
    END IF;
  ELSEIF EXISTS(SELECT 1 FROM CustomerMOU e WHERE e.Id = Id) THEN
    IF v_ext IS NOT NULL THEN
      SET v_file = CONCAT(Id, v_ext);
    END IF;
    UPDATE CustomerMOU t
       SET t.DocumentUrl = IFNULL(v_file, t.DocumentUrl), t.UpdatedBy = UpdatedBy, t.UpdatedDate = UTC_TIMESTAMP()
     WHERE t.Id = Id;
    SET QStatus = 2;
  END IF;
  SET DocumentUrl = IFNULL(v_file, '');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerMOUGetListByVariable;
DELIMITER //
CREATE PROCEDURE CustomerMOUGetListByVariable(IN CustomerId BIGINT, IN Search VARCHAR(200) CHARSET utf8mb4,
  IN Sort VARCHAR(100) CHARSET utf8mb4, IN PageNo INT, IN Items INT, OUT Total INT)
BEGIN
  -- CustomerId 0 (or NULL) lists the MOUs of all customers.
  DECLARE v_items INT DEFAULT GREATEST(IFNULL(Items, 25), 0);
  DECLARE v_offset INT DEFAULT (GREATEST(IFNULL(PageNo, 1), 1) - 1) * GREATEST(IFNULL(Items, 25), 0);
  DECLARE v_sort VARCHAR(100) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(Sort, ''));
  DECLARE v_search VARCHAR(200) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(Search, ''));
  DECLARE v_cust BIGINT DEFAULT IFNULL(CustomerId, 0);

  SELECT COUNT(*) INTO Total FROM CustomerMOU m LEFT JOIN Customers c ON c.CustomerId = m.CustomerId
   WHERE (v_cust = 0 OR m.CustomerId = v_cust)
     AND (v_search = '' OR m.DocumentUrl LIKE CONCAT('%', v_search, '%') OR m.Status LIKE CONCAT('%', v_search, '%')
          OR m.RejectionReason LIKE CONCAT('%', v_search, '%') OR c.Name LIKE CONCAT('%', v_search, '%')
          OR c.Email LIKE CONCAT('%', v_search, '%'));

  SELECT x.* FROM (
    SELECT t.Id, t.CustomerId, t.DocumentUrl, t.Status, t.RejectionReason, t.InsertedBy, t.InsertedDate, t.UpdatedBy,
           t.UpdatedDate, u.Name, u.Email,
           ROW_NUMBER() OVER (ORDER BY
             CASE WHEN v_sort = 'DocumentUrl ASC' THEN t.DocumentUrl END ASC,
             CASE WHEN v_sort = 'DocumentUrl DESC' THEN t.DocumentUrl END DESC,
             CASE WHEN v_sort = 'Status ASC' THEN t.Status END ASC,
             CASE WHEN v_sort = 'Status DESC' THEN t.Status END DESC,
             CASE WHEN v_sort = 'RejectionReason ASC' THEN t.RejectionReason END ASC,
             CASE WHEN v_sort = 'RejectionReason DESC' THEN t.RejectionReason END DESC,
             CASE WHEN v_sort = 'Name ASC' THEN u.Name END ASC,
             CASE WHEN v_sort = 'Name DESC' THEN u.Name END DESC,
             CASE WHEN v_sort = 'Email ASC' THEN u.Email END ASC,
             CASE WHEN v_sort = 'Email DESC' THEN u.Email END DESC,
             CASE WHEN v_sort = 'Id ASC' THEN t.Id END ASC,
             CASE WHEN v_sort = 'Id DESC' THEN t.Id END DESC,
             CASE WHEN v_sort = 'InsertedBy ASC' THEN t.InsertedBy END ASC,
             CASE WHEN v_sort = 'InsertedBy DESC' THEN t.InsertedBy END DESC,
             CASE WHEN v_sort = 'InsertedDate ASC' THEN t.InsertedDate END ASC,
             CASE WHEN v_sort = 'InsertedDate DESC' THEN t.InsertedDate END DESC,
             CASE WHEN v_sort = 'UpdatedBy ASC' THEN t.UpdatedBy END ASC,
             CASE WHEN v_sort = 'UpdatedBy DESC' THEN t.UpdatedBy END DESC,
             CASE WHEN v_sort = 'UpdatedDate ASC' THEN t.UpdatedDate END ASC,
             t.UpdatedDate DESC, t.Id DESC) AS RId
      FROM CustomerMOU t LEFT JOIN Customers u ON u.CustomerId = t.CustomerId
     WHERE (v_cust = 0 OR t.CustomerId = v_cust)
       AND (v_search = '' OR t.DocumentUrl LIKE CONCAT('%', v_search, '%') OR t.Status LIKE CONCAT('%', v_search, '%')
            OR t.RejectionReason LIKE CONCAT('%', v_search, '%') OR u.Name LIKE CONCAT('%', v_search, '%')
            OR u.Email LIKE CONCAT('%', v_search, '%'))) x
   ORDER BY x.RId
   LIMIT v_items OFFSET v_offset;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerMOUGetById;
DELIMITER //
CREATE PROCEDURE CustomerMOUGetById(IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  SELECT t.Id, t.CustomerId, t.DocumentUrl, t.Status, t.RejectionReason, t.InsertedBy, t.InsertedDate, t.UpdatedBy,
         t.UpdatedDate, u.Name, u.Email
    FROM CustomerMOU t LEFT JOIN Customers u ON u.CustomerId = t.CustomerId
   WHERE t.Id = Id;
  SET QStatus = IF(EXISTS(SELECT 1 FROM CustomerMOU e WHERE e.Id = Id), 1, 0);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerMOUDelete;
DELIMITER //
CREATE PROCEDURE CustomerMOUDelete(IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = 0;
  IF EXISTS(SELECT 1 FROM CustomerMOU e WHERE e.Id = Id) THEN
    DELETE t FROM CustomerMOU t WHERE t.Id = Id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS CustomerMOUUpdateStatus;
DELIMITER //
CREATE PROCEDURE CustomerMOUUpdateStatus(IN Id BIGINT, OUT QStatus BIGINT, IN Status VARCHAR(100) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(256) CHARSET utf8mb4, IN RejectionReason VARCHAR(1000) CHARSET utf8mb4)
BEGIN
  SET QStatus = 0;
  IF EXISTS(SELECT 1 FROM CustomerMOU e WHERE e.Id = Id) THEN
    UPDATE CustomerMOU t
       SET t.Status = Status, t.RejectionReason = NULLIF(RejectionReason, ''),
           t.UpdatedBy = UpdatedBy, t.UpdatedDate = UTC_TIMESTAMP()
     WHERE t.Id = Id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- =====================================================================================
-- Seed: the customer statuses the customer pages use, in workflow order.
-- =====================================================================================
INSERT INTO CustomerStatus (Name, IsActive, OrderNo, UpdatedBy, UpdatedDate) VALUES
  ('New', 1, 1, 'system', UTC_TIMESTAMP()),
  ('Login Approved', 1, 2, 'system', UTC_TIMESTAMP()),
  ('Document Pending', 1, 3, 'system', UTC_TIMESTAMP()),
  ('Document Verified', 1, 4, 'system', UTC_TIMESTAMP()),
  ('MOU Sent', 1, 5, 'system', UTC_TIMESTAMP()),
  ('MOU Sign Copy Received', 1, 6, 'system', UTC_TIMESTAMP()),
  ('MOU Verified', 1, 7, 'system', UTC_TIMESTAMP()),
  ('Approved', 1, 8, 'system', UTC_TIMESTAMP()),
  ('Active', 1, 9, 'system', UTC_TIMESTAMP()),
  ('Hold', 1, 10, 'system', UTC_TIMESTAMP()),
  ('Rejected', 1, 11, 'system', UTC_TIMESTAMP());
-- =============================================================================================
-- Investors part: tables Investors, InvestorStatus, InvestorDocuments, InvestorMOU and the
-- procedures of GaltaRel.DAL.Investors, InvestorStatus, InvestorDocuments, InvestorMOU.
-- Status codes (QStatus): 1 = inserted / done / found, 2 = updated, 3 = e-mail or name already
-- used by another row, 0 = not found / nothing done.
-- The sign-up steps (FEInvestors*Update, keyed by e-mail) store the fields they are sent; InvestType
-- and DateOfBirth, which several steps share, keep the stored value when a step sends NULL.
-- Uploaded files are stored under the name "<row id>.<extension>" (see InvestorUploadFileName).
-- =============================================================================================

DROP TABLE IF EXISTS InvestorMOU;
DROP TABLE IF EXISTS InvestorDocuments;
DROP TABLE IF EXISTS Investors;
DROP TABLE IF EXISTS InvestorStatus;

CREATE TABLE InvestorStatus (
  Id BIGINT NOT NULL AUTO_INCREMENT,
  Name VARCHAR(200) NOT NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1,
  OrderNo BIGINT NOT NULL DEFAULT 0,
  UpdatedBy VARCHAR(250) NULL,
  UpdatedDate DATETIME NULL,
  PRIMARY KEY (Id),
  UNIQUE KEY UX_InvestorStatus_Name (Name)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;

-- One row per investor. InvestorStatus holds the Name of an InvestorStatus row; new sign-ups
-- start as 'Pending' and log in once an admin sets 'Login Approved' (or a later step).
CREATE TABLE Investors (
  -- Account and investment
  InvestorId BIGINT NOT NULL AUTO_INCREMENT,
  InvestorNo VARCHAR(50) NULL,
  FirstName VARCHAR(100) NULL,
  LastName VARCHAR(100) NULL,
  Email VARCHAR(250) NULL,
  PhoneNo VARCHAR(50) NULL,
  WhatsAppNo VARCHAR(50) NULL,
  Password VARCHAR(500) NULL,
  DateOfBirth DATETIME NULL,
  PassPortNo VARCHAR(50) NULL,
  SSNNo VARCHAR(50) NULL,
  DrivingNo VARCHAR(50) NULL,
  ProfileImage VARCHAR(250) NULL,
  InvestorStatus VARCHAR(100) NULL DEFAULT 'Pending',
  Quantity VARCHAR(50) NULL,
  USDAmount VARCHAR(50) NULL,
  InvestType VARCHAR(100) NULL,
  PaymentType VARCHAR(100) NULL,
  -- New profile (lawyer documents step)
  NewProfileFirstName VARCHAR(100) NULL,
  NewProfileLastName VARCHAR(100) NULL,
  NewProfileAddress1 VARCHAR(250) NULL,
  NewProfileAddress2 VARCHAR(250) NULL,
  NewProfileCity VARCHAR(100) NULL,
  NewProfileState VARCHAR(100) NULL,
  NewProfileCountry VARCHAR(100) NULL,
  NewProfileZipCode VARCHAR(20) NULL,
  NewProfileDateOfBirth DATETIME NULL,
  -- Individual ("Myself") profile
  LegalFirstName VARCHAR(100) NULL,
  LegalLastName VARCHAR(100) NULL,
  MyselfAddress1 VARCHAR(250) NULL,
  MyselfAddress2 VARCHAR(250) NULL,
  MyselfCity VARCHAR(100) NULL,
  MyselfState VARCHAR(100) NULL,
  MyselfCountry VARCHAR(100) NULL,
  MyselfZipCode VARCHAR(20) NULL,
  -- Joint profile (the "Jiont" spelling is the name the code uses)
  JiontHoldingType VARCHAR(100) NULL,
  PrimaryFirstName VARCHAR(100) NULL,
  PrimaryLastName VARCHAR(100) NULL,
  PrimaryAddress1 VARCHAR(250) NULL,
  PrimaryAddress2 VARCHAR(250) NULL,
  PrimaryCity VARCHAR(100) NULL,
  PrimaryState VARCHAR(100) NULL,
  PrimaryCountry VARCHAR(100) NULL,
  PrimaryZipCode VARCHAR(20) NULL,
  JiontFirstName VARCHAR(100) NULL,
  JiontLastName VARCHAR(100) NULL,
  JiontAddress1 VARCHAR(250) NULL,
  JiontAddress2 VARCHAR(250) NULL,
  JiontCity VARCHAR(100) NULL,
  JiontState VARCHAR(100) NULL,
  JiontCountry VARCHAR(100) NULL,
  JiontZipCode VARCHAR(20) NULL,
  JiontDateOfBirth DATETIME NULL,
  -- Corporation profile: company, signing officer, beneficial owner
  CorporationName VARCHAR(250) NULL,
  CorporationAddress1 VARCHAR(250) NULL,
  CorporationAddress2 VARCHAR(250) NULL,
  CorporationCity VARCHAR(100) NULL,
  CorporationState VARCHAR(100) NULL,
  CorporationCountry VARCHAR(100) NULL,
  CorporationZipCode VARCHAR(20) NULL,
  EmployeeIdentityNo VARCHAR(50) NULL,
  SigningPosition VARCHAR(100) NULL,
  SigningFirstName VARCHAR(100) NULL,
  SigningLastName VARCHAR(100) NULL,
  SigningAddress1 VARCHAR(250) NULL,
  SigningAddress2 VARCHAR(250) NULL,
  SigningCity VARCHAR(100) NULL,
  SigningState VARCHAR(100) NULL,
  SigningCountry VARCHAR(100) NULL,
  SigningZipCode VARCHAR(20) NULL,
  SigningDateOfBirth DATETIME NULL,
  SigningPhoneNo VARCHAR(50) NULL,
  BeneficialFirstName VARCHAR(100) NULL,
  BeneficialLastName VARCHAR(100) NULL,
  BeneficialAddress1 VARCHAR(250) NULL,
  BeneficialAddress2 VARCHAR(250) NULL,
  BeneficialCity VARCHAR(100) NULL,
  BeneficialState VARCHAR(100) NULL,
  BeneficialCountry VARCHAR(100) NULL,
  BeneficialZipCode VARCHAR(20) NULL,
  BeneficialDateOfBirth DATETIME NULL,
  BeneficialPhoneNo VARCHAR(50) NULL,
  -- Trust profile and signing trustee
  TrustName VARCHAR(250) NULL,
  TrustDate DATETIME NULL,
  TrustAddress1 VARCHAR(250) NULL,
  TrustAddress2 VARCHAR(250) NULL,
  TrustCity VARCHAR(100) NULL,
  TrustState VARCHAR(100) NULL,
  TrustCountry VARCHAR(100) NULL,
  TrustZipCode VARCHAR(20) NULL,
  SigningTrusteeFirstName VARCHAR(100) NULL,
  SigningTrusteeLastName VARCHAR(100) NULL,
  SigningTrusteeAddress1 VARCHAR(250) NULL,
  SigningTrusteeAddress2 VARCHAR(250) NULL,
  SigningTrusteeCity VARCHAR(100) NULL,
  SigningTrusteeState VARCHAR(100) NULL,
  SigningTrusteeCountry VARCHAR(100) NULL,
  SigningTrusteeZipCode VARCHAR(20) NULL,
  SigningTrusteeDateOfBirth DATETIME NULL,
  SigningTrusteePhoneNo VARCHAR(50) NULL,
  -- IRA profile and account holder
  IRADetails TEXT NULL,
  IRAName VARCHAR(250) NULL,
  IRAEmail VARCHAR(250) NULL,
  IRAAddress1 VARCHAR(250) NULL,
  IRAAddress2 VARCHAR(250) NULL,
  IRACity VARCHAR(100) NULL,
  IRAState VARCHAR(100) NULL,
  IRACountry VARCHAR(100) NULL,
  IRAZipCode VARCHAR(20) NULL,
  IRAEmployeeNo VARCHAR(50) NULL,
  IRAAccountNo VARCHAR(50) NULL,
  IRACheckbox VARCHAR(50) NULL,
  IndividualFirstName VARCHAR(100) NULL,
  IndividualLastName VARCHAR(100) NULL,
  IndividualEmail VARCHAR(250) NULL,
  IndividualAddress1 VARCHAR(250) NULL,
  IndividualAddress2 VARCHAR(250) NULL,
  IndividualCity VARCHAR(100) NULL,
  IndividualState VARCHAR(100) NULL,
  IndividualCountry VARCHAR(100) NULL,
  IndividualZipCode VARCHAR(20) NULL,
  IndividualDateOfBirth DATETIME NULL,
  IndividualPhoneNo VARCHAR(50) NULL,
  -- Confirmation, log-in state and audit
  InverstorConformation TEXT NULL,
  FailedPasswordAttemptCount INT NOT NULL DEFAULT 0,
  IsLockedOut TINYINT(1) NOT NULL DEFAULT 0,
  LastPasswordChangedDate DATETIME NULL,
  LastLoginDate DATETIME NULL,
  RegistrationDate DATETIME NULL,
  AcceptedDate DATETIME NULL,
  IPAddress VARCHAR(250) NULL,
  DeviceInfo VARCHAR(250) NULL,
  TermsConditions TINYINT(1) NOT NULL DEFAULT 0,
  Comments TEXT NULL,
  InsertedBy VARCHAR(250) NULL,
  InsertedDate DATETIME NULL,
  UpdatedBy VARCHAR(250) NULL,
  UpdatedDate DATETIME NULL,
  PRIMARY KEY (InvestorId),
  UNIQUE KEY UX_Investors_Email (Email),
  KEY IX_Investors_SSNNo (SSNNo),
  KEY IX_Investors_UpdatedDate (UpdatedDate)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;

-- Documents an investor (front end) or an admin uploads; DocumentUrl is the stored file name.
CREATE TABLE InvestorDocuments (
  DocumentId BIGINT NOT NULL AUTO_INCREMENT,
  InvestorId BIGINT NOT NULL,
  DocumentName VARCHAR(250) NULL,
  DocumentUrl VARCHAR(512) NULL,
  DocumentStatus VARCHAR(100) NULL DEFAULT 'Pending',
  RejectionReason TEXT NULL,
  AdminComments TEXT NULL,
  InvestorComments TEXT NULL,
  VerifiedDate DATETIME NULL,
  InsertedBy VARCHAR(250) NULL,
  InsertedDate DATETIME NULL,
  UpdatedBy VARCHAR(250) NULL,
  UpdatedDate DATETIME NULL,
  PRIMARY KEY (DocumentId),
  KEY IX_InvestorDocuments_InvestorId (InvestorId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;

-- MOU files and wire-transfer receipts: one entity, one upload folder, told apart by DocumentType
-- ('MOU' from InvestorMOUInsert, 'Wire' from InvestorWireInsert). Sharing the table keeps the
-- ids, and so the stored file names, unique within the folder.
CREATE TABLE InvestorMOU (
  Id BIGINT NOT NULL AUTO_INCREMENT,
  InvestorId BIGINT NOT NULL,
  DocumentType VARCHAR(20) NOT NULL DEFAULT 'MOU',
  DocumentUrl VARCHAR(512) NULL,
  Status VARCHAR(100) NULL DEFAULT 'Pending',
  RejectionReason TEXT NULL,
  InsertedBy VARCHAR(250) NULL,
  InsertedDate DATETIME NULL,
  UpdatedBy VARCHAR(250) NULL,
  UpdatedDate DATETIME NULL,
  PRIMARY KEY (Id),
  KEY IX_InvestorMOU_Investor (InvestorId, DocumentType)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;

-- File name for an upload: the row id plus the extension taken from what the caller passed
-- (".pdf" or "name.pdf" -> "<id>.pdf"; "" -> "<id>"). NULL when no file was posted ('NA' or NULL).
DROP FUNCTION IF EXISTS InvestorUploadFileName;
DELIMITER //
CREATE FUNCTION InvestorUploadFileName(p_Id BIGINT, p_Url VARCHAR(512) CHARSET utf8mb4)
  RETURNS VARCHAR(512) CHARSET utf8mb4 DETERMINISTIC NO SQL
BEGIN
  DECLARE v_ext VARCHAR(512) CHARSET utf8mb4;
  IF p_Url IS NULL OR p_Url = 'NA' THEN
    RETURN NULL;
  END IF;
  SET v_ext = IF(LOCATE('.', p_Url) > 0, SUBSTRING_INDEX(p_Url, '.', -1), '');
  IF v_ext NOT REGEXP '^[A-Za-z0-9]{1,10}$' THEN
    SET v_ext = '';
  END IF;
  RETURN CONCAT(p_Id, IF(v_ext = '', '', CONCAT('.', v_ext)));
END //
DELIMITER ;

-- ============================== Investors ==============================

-- All investors (id, number, name, contact). QStatus 1 when there is at least one.
DROP PROCEDURE IF EXISTS InvestorsGetList;
DELIMITER //
CREATE PROCEDURE InvestorsGetList(OUT QStatus BIGINT)
BEGIN
  SELECT t.InvestorId, t.InvestorNo, t.FirstName, t.LastName, t.Email, t.PhoneNo, t.InvestorStatus
    FROM Investors t
   ORDER BY t.FirstName, t.LastName, t.InvestorId;
  SET QStatus = IF(EXISTS (SELECT 1 FROM Investors t), 1, 0);
END //
DELIMITER ;

-- Admin add/edit form. No id: insert (1); id: update (2), an empty password or number keeps the
-- stored one; unknown id: 0; e-mail used by another investor: 3. A new investor without a number
-- gets 'INV' + 6-digit id.
DROP PROCEDURE IF EXISTS UpdateInvestorsForm;
DELIMITER //
CREATE PROCEDURE UpdateInvestorsForm(
  OUT QStatus BIGINT,
  IN InvestorId BIGINT,
  IN InvestorNo VARCHAR(250) CHARSET utf8mb4,
  IN FirstName VARCHAR(250) CHARSET utf8mb4,
  IN LastName VARCHAR(250) CHARSET utf8mb4,
  IN Email VARCHAR(250) CHARSET utf8mb4,
  IN PhoneNo VARCHAR(250) CHARSET utf8mb4,
  IN WhatsAppNo VARCHAR(250) CHARSET utf8mb4,
  IN Password VARCHAR(500) CHARSET utf8mb4,
  IN DateOfBirth DATETIME,
  IN PassPortNo VARCHAR(250) CHARSET utf8mb4,
  IN SSNNo VARCHAR(250) CHARSET utf8mb4,
  IN DrivingNo VARCHAR(250) CHARSET utf8mb4,
  IN Quantity VARCHAR(250) CHARSET utf8mb4,
  IN USDAmount VARCHAR(250) CHARSET utf8mb4,
  IN InvestType VARCHAR(250) CHARSET utf8mb4,
  IN LegalFirstName VARCHAR(250) CHARSET utf8mb4,
  IN LegalLastName VARCHAR(250) CHARSET utf8mb4,
  IN MyselfAddress1 VARCHAR(250) CHARSET utf8mb4,
  IN MyselfAddress2 VARCHAR(250) CHARSET utf8mb4,
  IN MyselfCity VARCHAR(250) CHARSET utf8mb4,
  IN MyselfState VARCHAR(250) CHARSET utf8mb4,
  IN MyselfCountry VARCHAR(250) CHARSET utf8mb4,
  IN MyselfZipCode VARCHAR(250) CHARSET utf8mb4,
  IN PaymentType VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT;
  IF Email IS NOT NULL AND EXISTS (SELECT 1 FROM Investors t WHERE t.Email = Email
                                     AND (InvestorId IS NULL OR t.InvestorId <> InvestorId)) THEN
    SET QStatus = 3;
  ELSEIF InvestorId IS NULL THEN
    INSERT INTO Investors (InvestorNo, FirstName, LastName, Email, PhoneNo, WhatsAppNo, Password, DateOfBirth,
                           PassPortNo, SSNNo, DrivingNo, Quantity, USDAmount, InvestType, LegalFirstName,
                           LegalLastName, MyselfAddress1, MyselfAddress2, MyselfCity, MyselfState, MyselfCountry,
                           MyselfZipCode, PaymentType, RegistrationDate, InsertedBy, InsertedDate, UpdatedBy, UpdatedDate)
    VALUES (InvestorNo, FirstName, LastName, Email, PhoneNo, WhatsAppNo, Password, DateOfBirth,
            PassPortNo, SSNNo, DrivingNo, Quantity, USDAmount, InvestType, LegalFirstName,
            LegalLastName, MyselfAddress1, MyselfAddress2, MyselfCity, MyselfState, MyselfCountry,
            MyselfZipCode, PaymentType, NOW(), UpdatedBy, NOW(), UpdatedBy, NOW());
    SET v_id = LAST_INSERT_ID();
    UPDATE Investors t SET t.InvestorNo = CONCAT('INV', LPAD(v_id, 6, '0'))
     WHERE t.InvestorId = v_id AND (t.InvestorNo IS NULL OR t.InvestorNo = '');
    SET QStatus = 1;
  ELSEIF NOT EXISTS (SELECT 1 FROM Investors t WHERE t.InvestorId = InvestorId) THEN
    SET QStatus = 0;
  ELSE
    UPDATE Investors t
       SET t.InvestorNo = COALESCE(NULLIF(InvestorNo, ''), t.InvestorNo), t.FirstName = FirstName,
           t.LastName = LastName, t.Email = COALESCE(Email, t.Email), t.PhoneNo = PhoneNo,
           t.WhatsAppNo = WhatsAppNo, t.Password = COALESCE(NULLIF(Password, ''), t.Password),
           t.DateOfBirth = DateOfBirth, t.PassPortNo = PassPortNo, t.SSNNo = SSNNo, t.DrivingNo = DrivingNo,
           t.Quantity = Quantity, t.USDAmount = USDAmount, t.InvestType = InvestType,
           t.LegalFirstName = LegalFirstName, t.LegalLastName = LegalLastName,
           t.MyselfAddress1 = MyselfAddress1, t.MyselfAddress2 = MyselfAddress2, t.MyselfCity = MyselfCity,
           t.MyselfState = MyselfState, t.MyselfCountry = MyselfCountry, t.MyselfZipCode = MyselfZipCode,
           t.PaymentType = PaymentType, t.UpdatedBy = UpdatedBy, t.UpdatedDate = NOW()
     WHERE t.InvestorId = InvestorId;
    SET QStatus = 2;
  END IF;
END //
DELIMITER ;

-- Page PageNo (1-based) of Items investors matching Search (number, name, e-mail, phone, status,
-- invest type, payment type), ordered by Sort ('<column> ASC|DESC'; default UpdatedDate DESC);
-- all columns plus RId (position in that order); Total = number of matches.
DROP PROCEDURE IF EXISTS InvestorsGetListByVariable;
DELIMITER //
CREATE PROCEDURE InvestorsGetListByVariable(
  IN Search VARCHAR(200) CHARSET utf8mb4,
  IN Sort VARCHAR(100) CHARSET utf8mb4,
  IN PageNo INT,
  IN Items INT,
  OUT Total INT)
BEGIN
  DECLARE v_items INT DEFAULT IF(Items IS NULL OR Items < 1, 25, Items);
  DECLARE v_offset INT DEFAULT (GREATEST(IFNULL(PageNo, 1), 1) - 1) * IF(Items IS NULL OR Items < 1, 25, Items);
  SELECT COUNT(*) INTO Total FROM Investors t
   WHERE (Search IS NULL OR Search = ''
         OR t.InvestorNo LIKE CONCAT('%', Search, '%')
         OR CONCAT_WS(' ', t.FirstName, t.LastName) LIKE CONCAT('%', Search, '%')
         OR t.Email LIKE CONCAT('%', Search, '%')
         OR t.PhoneNo LIKE CONCAT('%', Search, '%')
         OR t.InvestorStatus LIKE CONCAT('%', Search, '%')
         OR t.InvestType LIKE CONCAT('%', Search, '%')
         OR t.PaymentType LIKE CONCAT('%', Search, '%'));
  SELECT x.* FROM (
    SELECT t.*, ROW_NUMBER() OVER (
      ORDER BY CASE WHEN Sort = 'InvestorNo ASC' THEN t.InvestorNo END ASC,
             CASE WHEN Sort = 'InvestorNo DESC' THEN t.InvestorNo END DESC,
             CASE WHEN Sort = 'FirstName ASC' THEN t.FirstName END ASC,
             CASE WHEN Sort = 'FirstName DESC' THEN t.FirstName END DESC,
             CASE WHEN Sort = 'LastName ASC' THEN t.LastName END ASC,
             CASE WHEN Sort = 'LastName DESC' THEN t.LastName END DESC,
             CASE WHEN Sort = 'Email ASC' THEN t.Email END ASC,
             CASE WHEN Sort = 'Email DESC' THEN t.Email END DESC,
             CASE WHEN Sort = 'PhoneNo ASC' THEN t.PhoneNo END ASC,
             CASE WHEN Sort = 'PhoneNo DESC' THEN t.PhoneNo END DESC,
             CASE WHEN Sort = 'InvestorStatus ASC' THEN t.InvestorStatus END ASC,
             CASE WHEN Sort = 'InvestorStatus DESC' THEN t.InvestorStatus END DESC,
             CASE WHEN Sort = 'InvestType ASC' THEN t.InvestType END ASC,
             CASE WHEN Sort = 'InvestType DESC' THEN t.InvestType END DESC,
             CASE WHEN Sort = 'PaymentType ASC' THEN t.PaymentType END ASC,
             CASE WHEN Sort = 'PaymentType DESC' THEN t.PaymentType END DESC,
             CASE WHEN Sort = 'Quantity ASC' THEN CAST(REPLACE(t.Quantity, ',', '') AS DECIMAL(20,2)) END ASC,
             CASE WHEN Sort = 'Quantity DESC' THEN CAST(REPLACE(t.Quantity, ',', '') AS DECIMAL(20,2)) END DESC,
             CASE WHEN Sort = 'USDAmount ASC' THEN CAST(REPLACE(t.USDAmount, ',', '') AS DECIMAL(20,2)) END ASC,
             CASE WHEN Sort = 'USDAmount DESC' THEN CAST(REPLACE(t.USDAmount, ',', '') AS DECIMAL(20,2)) END DESC,
             CASE WHEN Sort = 'RegistrationDate ASC' THEN t.RegistrationDate END ASC,
             CASE WHEN Sort = 'RegistrationDate DESC' THEN t.RegistrationDate END DESC,
             CASE WHEN Sort = 'InsertedDate ASC' THEN t.InsertedDate END ASC,
             CASE WHEN Sort = 'InsertedDate DESC' THEN t.InsertedDate END DESC,
             CASE WHEN Sort = 'UpdatedDate ASC' THEN t.UpdatedDate END ASC,
             CASE WHEN Sort = 'UpdatedDate DESC' THEN t.UpdatedDate END DESC,
             t.UpdatedDate DESC,
             t.InvestorId DESC) AS RId
      FROM Investors t
     WHERE (Search IS NULL OR Search = ''
             OR t.InvestorNo LIKE CONCAT('%', Search, '%')
             OR CONCAT_WS(' ', t.FirstName, t.LastName) LIKE CONCAT('%', Search, '%')
             OR t.Email LIKE CONCAT('%', Search, '%')
             OR t.PhoneNo LIKE CONCAT('%', Search, '%')
             OR t.InvestorStatus LIKE CONCAT('%', Search, '%')
             OR t.InvestType LIKE CONCAT('%', Search, '%')
             OR t.PaymentType LIKE CONCAT('%', Search, '%'))) x
   ORDER BY x.RId
   LIMIT v_items OFFSET v_offset;
END //
DELIMITER ;

-- One investor by id; QStatus 1 when found, else 0.
DROP PROCEDURE IF EXISTS InvestorsGetById;
DELIMITER //
CREATE PROCEDURE InvestorsGetById(IN InvestorId BIGINT, OUT QStatus BIGINT)
BEGIN
  SELECT t.* FROM Investors t WHERE t.InvestorId = InvestorId;
  SET QStatus = IF(FOUND_ROWS() > 0, 1, 0);
END //
DELIMITER ;

-- The stored (encrypted) password of one investor, for the log-in check; QStatus 1 when found.
DROP PROCEDURE IF EXISTS InvestorsGetPassword;
DELIMITER //
CREATE PROCEDURE InvestorsGetPassword(IN InvestorId BIGINT, OUT QStatus BIGINT)
BEGIN
  SELECT t.Password FROM Investors t WHERE t.InvestorId = InvestorId;
  SET QStatus = IF(FOUND_ROWS() > 0, 1, 0);
END //
DELIMITER ;

-- Investor(s) with this SSN; QStatus 1 when found.
DROP PROCEDURE IF EXISTS InvestorsGetSSNNO;
DELIMITER //
CREATE PROCEDURE InvestorsGetSSNNO(IN SSNNO VARCHAR(250) CHARSET utf8mb4, OUT QStatus BIGINT)
BEGIN
  SELECT t.* FROM Investors t WHERE t.SSNNo = SSNNO;
  SET QStatus = IF(FOUND_ROWS() > 0, 1, 0);
END //
DELIMITER ;

-- Deletes an investor with its documents and MOU/wire rows; QStatus 1, or 0 when not found.
DROP PROCEDURE IF EXISTS InvestorsDelete;
DELIMITER //
CREATE PROCEDURE InvestorsDelete(IN InvestorId BIGINT, OUT QStatus BIGINT)
BEGIN
  IF EXISTS (SELECT 1 FROM Investors t WHERE t.InvestorId = InvestorId) THEN
    DELETE d FROM InvestorDocuments d WHERE d.InvestorId = InvestorId;
    DELETE m FROM InvestorMOU m WHERE m.InvestorId = InvestorId;
    DELETE t FROM Investors t WHERE t.InvestorId = InvestorId;
    SET QStatus = 1;
  ELSE
    SET QStatus = 0;
  END IF;
END //
DELIMITER ;

-- Sets the investor's status (an InvestorStatus name); QStatus 1, or 0 when not found.
DROP PROCEDURE IF EXISTS InvestorsUpdateStatus;
DELIMITER //
CREATE PROCEDURE InvestorsUpdateStatus(
  IN InvestorId BIGINT,
  OUT QStatus BIGINT,
  IN Status VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4)
BEGIN
  IF EXISTS (SELECT 1 FROM Investors t WHERE t.InvestorId = InvestorId) THEN
    UPDATE Investors t SET t.InvestorStatus = Status, t.UpdatedBy = UpdatedBy, t.UpdatedDate = NOW()
     WHERE t.InvestorId = InvestorId;
    SET QStatus = 1;
  ELSE
    SET QStatus = 0;
  END IF;
END //
DELIMITER ;

-- Every investor matching Search in Sort order (same rules as the paged list), as export columns.
DROP PROCEDURE IF EXISTS InvestorsExportExcel;
DELIMITER //
CREATE PROCEDURE InvestorsExportExcel(
  IN Search VARCHAR(200) CHARSET utf8mb4,
  IN Sort VARCHAR(100) CHARSET utf8mb4,
  OUT Total INT)
BEGIN
  SELECT COUNT(*) INTO Total FROM Investors t
   WHERE (Search IS NULL OR Search = ''
         OR t.InvestorNo LIKE CONCAT('%', Search, '%')
         OR CONCAT_WS(' ', t.FirstName, t.LastName) LIKE CONCAT('%', Search, '%')
         OR t.Email LIKE CONCAT('%', Search, '%')
         OR t.PhoneNo LIKE CONCAT('%', Search, '%')
         OR t.InvestorStatus LIKE CONCAT('%', Search, '%')
         OR t.InvestType LIKE CONCAT('%', Search, '%')
         OR t.PaymentType LIKE CONCAT('%', Search, '%'));
  SELECT t.InvestorNo, t.FirstName, t.LastName, t.Email, t.PhoneNo, t.WhatsAppNo, t.InvestType,
         t.Quantity, t.USDAmount, t.PaymentType, t.InvestorStatus, t.RegistrationDate, t.UpdatedDate
    FROM Investors t
   WHERE (Search IS NULL OR Search = ''
         OR t.InvestorNo LIKE CONCAT('%', Search, '%')
         OR CONCAT_WS(' ', t.FirstName, t.LastName) LIKE CONCAT('%', Search, '%')
         OR t.Email LIKE CONCAT('%', Search, '%')
         OR t.PhoneNo LIKE CONCAT('%', Search, '%')
         OR t.InvestorStatus LIKE CONCAT('%', Search, '%')
         OR t.InvestType LIKE CONCAT('%', Search, '%')
         OR t.PaymentType LIKE CONCAT('%', Search, '%'))
   ORDER BY CASE WHEN Sort = 'InvestorNo ASC' THEN t.InvestorNo END ASC,
         CASE WHEN Sort = 'InvestorNo DESC' THEN t.InvestorNo END DESC,
         CASE WHEN Sort = 'FirstName ASC' THEN t.FirstName END ASC,
         CASE WHEN Sort = 'FirstName DESC' THEN t.FirstName END DESC,
         CASE WHEN Sort = 'LastName ASC' THEN t.LastName END ASC,
         CASE WHEN Sort = 'LastName DESC' THEN t.LastName END DESC,
         CASE WHEN Sort = 'Email ASC' THEN t.Email END ASC,
         CASE WHEN Sort = 'Email DESC' THEN t.Email END DESC,
         CASE WHEN Sort = 'PhoneNo ASC' THEN t.PhoneNo END ASC,
         CASE WHEN Sort = 'PhoneNo DESC' THEN t.PhoneNo END DESC,
         CASE WHEN Sort = 'InvestorStatus ASC' THEN t.InvestorStatus END ASC,
         CASE WHEN Sort = 'InvestorStatus DESC' THEN t.InvestorStatus END DESC,
         CASE WHEN Sort = 'InvestType ASC' THEN t.InvestType END ASC,
         CASE WHEN Sort = 'InvestType DESC' THEN t.InvestType END DESC,
         CASE WHEN Sort = 'PaymentType ASC' THEN t.PaymentType END ASC,
         CASE WHEN Sort = 'PaymentType DESC' THEN t.PaymentType END DESC,
         CASE WHEN Sort = 'Quantity ASC' THEN CAST(REPLACE(t.Quantity, ',', '') AS DECIMAL(20,2)) END ASC,
         CASE WHEN Sort = 'Quantity DESC' THEN CAST(REPLACE(t.Quantity, ',', '') AS DECIMAL(20,2)) END DESC,
         CASE WHEN Sort = 'USDAmount ASC' THEN CAST(REPLACE(t.USDAmount, ',', '') AS DECIMAL(20,2)) END ASC,
         CASE WHEN Sort = 'USDAmount DESC' THEN CAST(REPLACE(t.USDAmount, ',', '') AS DECIMAL(20,2)) END DESC,
         CASE WHEN Sort = 'RegistrationDate ASC' THEN t.RegistrationDate END ASC,
         CASE WHEN Sort = 'RegistrationDate DESC' THEN t.RegistrationDate END DESC,
         CASE WHEN Sort = 'InsertedDate ASC' THEN t.InsertedDate END ASC,
         CASE WHEN Sort = 'InsertedDate DESC' THEN t.InsertedDate END DESC,
         CASE WHEN Sort = 'UpdatedDate ASC' THEN t.UpdatedDate END ASC,
         CASE WHEN Sort = 'UpdatedDate DESC' THEN t.UpdatedDate END DESC,
         t.UpdatedDate DESC,
         t.InvestorId DESC;
END //
DELIMITER ;

-- Front-end sign-up. No id: a new investor, status 'Pending' (1); id: update of that investor (2);
-- e-mail already used by another investor: 3 (nothing changed); no e-mail or unknown id: 0.
DROP PROCEDURE IF EXISTS FEInvestorsInsertSignup;
DELIMITER //
CREATE PROCEDURE FEInvestorsInsertSignup(
  OUT QStatus BIGINT,
  IN InvestorId BIGINT,
  IN InvestorNo VARCHAR(250) CHARSET utf8mb4,
  IN FirstName VARCHAR(250) CHARSET utf8mb4,
  IN LastName VARCHAR(250) CHARSET utf8mb4,
  IN PhoneNo VARCHAR(250) CHARSET utf8mb4,
  IN Email VARCHAR(250) CHARSET utf8mb4,
  IN Password VARCHAR(500) CHARSET utf8mb4,
  IN InsertedBy VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT;
  IF Email IS NULL OR Email = '' THEN
    SET QStatus = 0;
  ELSEIF EXISTS (SELECT 1 FROM Investors t WHERE t.Email = Email
                   AND (InvestorId IS NULL OR t.InvestorId <> InvestorId)) THEN
    SET QStatus = 3;
  ELSEIF InvestorId IS NULL THEN
    INSERT INTO Investors (InvestorNo, FirstName, LastName, PhoneNo, Email, Password, InvestorStatus,
                           RegistrationDate, InsertedBy, InsertedDate, UpdatedBy, UpdatedDate)
    VALUES (InvestorNo, FirstName, LastName, PhoneNo, Email, Password, 'Pending',
            NOW(), COALESCE(InsertedBy, UpdatedBy, Email), NOW(), COALESCE(UpdatedBy, Email), NOW());
    SET v_id = LAST_INSERT_ID();
    UPDATE Investors t SET t.InvestorNo = CONCAT('INV', LPAD(v_id, 6, '0'))
     WHERE t.InvestorId = v_id AND (t.InvestorNo IS NULL OR t.InvestorNo = '');
    SET QStatus = 1;
  ELSEIF NOT EXISTS (SELECT 1 FROM Investors t WHERE t.InvestorId = InvestorId) THEN
    SET QStatus = 0;
  ELSE
    UPDATE Investors t
       SET t.InvestorNo = COALESCE(NULLIF(InvestorNo, ''), t.InvestorNo), t.FirstName = FirstName,
           t.LastName = LastName, t.PhoneNo = PhoneNo, t.Email = Email,
           t.Password = COALESCE(NULLIF(Password, ''), t.Password),
           t.UpdatedBy = COALESCE(UpdatedBy, Email), t.UpdatedDate = NOW()
     WHERE t.InvestorId = InvestorId;
    SET QStatus = 2;
  END IF;
END //
DELIMITER ;

-- Sign-up step: number of units and USD amount, by e-mail. QStatus 1, or 0 when the e-mail is unknown.
DROP PROCEDURE IF EXISTS FEInvesmentAmountUpdate;
DELIMITER //
CREATE PROCEDURE FEInvesmentAmountUpdate(
  OUT QStatus BIGINT,
  IN Email VARCHAR(250) CHARSET utf8mb4,
  IN Quantity VARCHAR(250) CHARSET utf8mb4,
  IN USDAmount VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT;
  SELECT t.InvestorId INTO v_id FROM Investors t WHERE t.Email = Email LIMIT 1;
  IF v_id IS NULL THEN
    SET QStatus = 0;
  ELSE
    UPDATE Investors t
       SET t.Quantity = Quantity, t.USDAmount = USDAmount, t.UpdatedBy = COALESCE(UpdatedBy, Email),
           t.UpdatedDate = NOW()
     WHERE t.InvestorId = v_id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- Sign-up step: individual profile (and SSN), by e-mail. QStatus 1 / 0 (unknown e-mail).
DROP PROCEDURE IF EXISTS FEInvestorsMySelfUpdate;
DELIMITER //
CREATE PROCEDURE FEInvestorsMySelfUpdate(
  OUT QStatus BIGINT,
  IN Email VARCHAR(250) CHARSET utf8mb4,
  IN InvestType VARCHAR(250) CHARSET utf8mb4,
  IN LegalFirstName VARCHAR(250) CHARSET utf8mb4,
  IN LegalLastName VARCHAR(250) CHARSET utf8mb4,
  IN MyselfAddress1 VARCHAR(250) CHARSET utf8mb4,
  IN MyselfAddress2 VARCHAR(250) CHARSET utf8mb4,
  IN MyselfCity VARCHAR(250) CHARSET utf8mb4,
  IN MyselfState VARCHAR(250) CHARSET utf8mb4,
  IN MyselfCountry VARCHAR(250) CHARSET utf8mb4,
  IN MyselfZipCode VARCHAR(250) CHARSET utf8mb4,
  IN DateOfBirth DATETIME,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4,
  IN SSNNo VARCHAR(250) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT;
  SELECT t.InvestorId INTO v_id FROM Investors t WHERE t.Email = Email LIMIT 1;
  IF v_id IS NULL THEN
    SET QStatus = 0;
  ELSE
    UPDATE Investors t
       SET t.InvestType = COALESCE(InvestType, t.InvestType), t.LegalFirstName = LegalFirstName,
           t.LegalLastName = LegalLastName, t.MyselfAddress1 = MyselfAddress1, t.MyselfAddress2 = MyselfAddress2,
           t.MyselfCity = MyselfCity, t.MyselfState = MyselfState, t.MyselfCountry = MyselfCountry,
           t.MyselfZipCode = MyselfZipCode, t.DateOfBirth = COALESCE(DateOfBirth, t.DateOfBirth),
           t.SSNNo = SSNNo, t.UpdatedBy = COALESCE(UpdatedBy, Email), t.UpdatedDate = NOW()
     WHERE t.InvestorId = v_id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- Sign-up step: joint profile (primary holder's birth date is DateOfBirth), by e-mail. QStatus 1 / 0.
DROP PROCEDURE IF EXISTS FEInvestorsJointUpdate;
DELIMITER //
CREATE PROCEDURE FEInvestorsJointUpdate(
  OUT QStatus BIGINT,
  IN Email VARCHAR(250) CHARSET utf8mb4,
  IN InvestType VARCHAR(250) CHARSET utf8mb4,
  IN JiontHoldingType VARCHAR(250) CHARSET utf8mb4,
  IN PrimaryFirstName VARCHAR(250) CHARSET utf8mb4,
  IN PrimaryLastName VARCHAR(250) CHARSET utf8mb4,
  IN PrimaryAddress1 VARCHAR(250) CHARSET utf8mb4,
  IN PrimaryAddress2 VARCHAR(250) CHARSET utf8mb4,
  IN PrimaryCity VARCHAR(250) CHARSET utf8mb4,
  IN PrimaryState VARCHAR(250) CHARSET utf8mb4,
  IN PrimaryCountry VARCHAR(250) CHARSET utf8mb4,
  IN PrimaryZipCode VARCHAR(250) CHARSET utf8mb4,
  IN DateOfBirth DATETIME,
  IN JiontFirstName VARCHAR(250) CHARSET utf8mb4,
  IN JiontLastName VARCHAR(250) CHARSET utf8mb4,
  IN JiontAddress1 VARCHAR(250) CHARSET utf8mb4,
  IN JiontAddress2 VARCHAR(250) CHARSET utf8mb4,
  IN JiontCity VARCHAR(250) CHARSET utf8mb4,
  IN JiontState VARCHAR(250) CHARSET utf8mb4,
  IN JiontCountry VARCHAR(250) CHARSET utf8mb4,
  IN JiontZipCode VARCHAR(250) CHARSET utf8mb4,
  IN JiontDateOfBirth DATETIME,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT;
  SELECT t.InvestorId INTO v_id FROM Investors t WHERE t.Email = Email LIMIT 1;
  IF v_id IS NULL THEN
    SET QStatus = 0;
  ELSE
    UPDATE Investors t
       SET t.InvestType = COALESCE(InvestType, t.InvestType), t.JiontHoldingType = JiontHoldingType,
           t.PrimaryFirstName = PrimaryFirstName, t.PrimaryLastName = PrimaryLastName, t.PrimaryAddress1 = PrimaryAddress1,
           t.PrimaryAddress2 = PrimaryAddress2, t.PrimaryCity = PrimaryCity, t.PrimaryState = PrimaryState,
           t.PrimaryCountry = PrimaryCountry, t.PrimaryZipCode = PrimaryZipCode, t.DateOfBirth = COALESCE(DateOfBirth, t.DateOfBirth),
           t.JiontFirstName = JiontFirstName, t.JiontLastName = JiontLastName, t.JiontAddress1 = JiontAddress1,
           t.JiontAddress2 = JiontAddress2, t.JiontCity = JiontCity, t.JiontState = JiontState,
           t.JiontCountry = JiontCountry, t.JiontZipCode = JiontZipCode, t.JiontDateOfBirth = JiontDateOfBirth,
           t.UpdatedBy = COALESCE(UpdatedBy, Email), t.UpdatedDate = NOW()
     WHERE t.InvestorId = v_id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- Sign-up step: corporation, signing officer and beneficial owner, by e-mail. QStatus 1 / 0.
DROP PROCEDURE IF EXISTS FEInvestorsCorporationUpdate;
DELIMITER //
CREATE PROCEDURE FEInvestorsCorporationUpdate(
  OUT QStatus BIGINT,
  IN Email VARCHAR(250) CHARSET utf8mb4,
  IN InvestType VARCHAR(250) CHARSET utf8mb4,
  IN CorporationName VARCHAR(250) CHARSET utf8mb4,
  IN CorporationAddress1 VARCHAR(250) CHARSET utf8mb4,
  IN CorporationAddress2 VARCHAR(250) CHARSET utf8mb4,
  IN CorporationCity VARCHAR(250) CHARSET utf8mb4,
  IN CorporationState VARCHAR(250) CHARSET utf8mb4,
  IN CorporationCountry VARCHAR(250) CHARSET utf8mb4,
  IN CorporationZipCode VARCHAR(250) CHARSET utf8mb4,
  IN EmployeeIdentityNo VARCHAR(250) CHARSET utf8mb4,
  IN SigningPosition VARCHAR(250) CHARSET utf8mb4,
  IN SigningFirstName VARCHAR(250) CHARSET utf8mb4,
  IN SigningLastName VARCHAR(250) CHARSET utf8mb4,
  IN SigningAddress1 VARCHAR(250) CHARSET utf8mb4,
  IN SigningAddress2 VARCHAR(250) CHARSET utf8mb4,
  IN SigningCity VARCHAR(250) CHARSET utf8mb4,
  IN SigningState VARCHAR(250) CHARSET utf8mb4,
  IN SigningCountry VARCHAR(250) CHARSET utf8mb4,
  IN SigningZipCode VARCHAR(250) CHARSET utf8mb4,
  IN SigningDateOfBirth DATETIME,
  IN SigningPhoneNo VARCHAR(250) CHARSET utf8mb4,
  IN BeneficialFirstName VARCHAR(250) CHARSET utf8mb4,
  IN BeneficialLastName VARCHAR(250) CHARSET utf8mb4,
  IN BeneficialAddress1 VARCHAR(250) CHARSET utf8mb4,
  IN BeneficialAddress2 VARCHAR(250) CHARSET utf8mb4,
  IN BeneficialCity VARCHAR(250) CHARSET utf8mb4,
  IN BeneficialState VARCHAR(250) CHARSET utf8mb4,
  IN BeneficialCountry VARCHAR(250) CHARSET utf8mb4,
  IN BeneficialZipCode VARCHAR(250) CHARSET utf8mb4,
  IN BeneficialDateOfBirth DATETIME,
  IN BeneficialPhoneNo VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT;
  SELECT t.InvestorId INTO v_id FROM Investors t WHERE t.Email = Email LIMIT 1;
  IF v_id IS NULL THEN
    SET QStatus = 0;
  ELSE
    UPDATE Investors t
       SET t.InvestType = COALESCE(InvestType, t.InvestType), t.CorporationName = CorporationName,
           t.CorporationAddress1 = CorporationAddress1, t.CorporationAddress2 = CorporationAddress2,
           t.CorporationCity = CorporationCity, t.CorporationState = CorporationState, t.CorporationCountry = CorporationCountry,
           t.CorporationZipCode = CorporationZipCode, t.EmployeeIdentityNo = EmployeeIdentityNo,
           t.SigningPosition = SigningPosition, t.SigningFirstName = SigningFirstName, t.SigningLastName = SigningLastName,
           t.SigningAddress1 = SigningAddress1, t.SigningAddress2 = SigningAddress2, t.SigningCity = SigningCity,
           t.SigningState = SigningState, t.SigningCountry = SigningCountry, t.SigningZipCode = SigningZipCode,
           t.SigningDateOfBirth = SigningDateOfBirth, t.SigningPhoneNo = SigningPhoneNo, t.BeneficialFirstName = BeneficialFirstName,
           t.BeneficialLastName = BeneficialLastName, t.BeneficialAddress1 = BeneficialAddress1,
           t.BeneficialAddress2 = BeneficialAddress2, t.BeneficialCity = BeneficialCity, t.BeneficialState = BeneficialState,
           t.BeneficialCountry = BeneficialCountry, t.BeneficialZipCode = BeneficialZipCode, t.BeneficialDateOfBirth = BeneficialDateOfBirth,
           t.BeneficialPhoneNo = BeneficialPhoneNo, t.UpdatedBy = COALESCE(UpdatedBy, Email),
           t.UpdatedDate = NOW()
     WHERE t.InvestorId = v_id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- Sign-up step: trust and signing trustee, by e-mail. QStatus 1 / 0.
DROP PROCEDURE IF EXISTS FEInvestorsTrustUpdate;
DELIMITER //
CREATE PROCEDURE FEInvestorsTrustUpdate(
  OUT QStatus BIGINT,
  IN Email VARCHAR(250) CHARSET utf8mb4,
  IN InvestType VARCHAR(250) CHARSET utf8mb4,
  IN TrustName VARCHAR(250) CHARSET utf8mb4,
  IN TrustDate DATETIME,
  IN TrustAddress1 VARCHAR(250) CHARSET utf8mb4,
  IN TrustAddress2 VARCHAR(250) CHARSET utf8mb4,
  IN TrustCity VARCHAR(250) CHARSET utf8mb4,
  IN TrustState VARCHAR(250) CHARSET utf8mb4,
  IN TrustCountry VARCHAR(250) CHARSET utf8mb4,
  IN TrustZipCode VARCHAR(250) CHARSET utf8mb4,
  IN SigningTrusteeFirstName VARCHAR(250) CHARSET utf8mb4,
  IN SigningTrusteeLastName VARCHAR(250) CHARSET utf8mb4,
  IN SigningTrusteeAddress1 VARCHAR(250) CHARSET utf8mb4,
  IN SigningTrusteeAddress2 VARCHAR(250) CHARSET utf8mb4,
  IN SigningTrusteeCity VARCHAR(250) CHARSET utf8mb4,
  IN SigningTrusteeState VARCHAR(250) CHARSET utf8mb4,
  IN SigningTrusteeCountry VARCHAR(250) CHARSET utf8mb4,
  IN SigningTrusteeZipCode VARCHAR(250) CHARSET utf8mb4,
  IN SigningTrusteeDateOfBirth DATETIME,
  IN SigningTrusteePhoneNo VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT;
  SELECT t.InvestorId INTO v_id FROM Investors t WHERE t.Email = Email LIMIT 1;
  IF v_id IS NULL THEN
    SET QStatus = 0;
  ELSE
    UPDATE Investors t
       SET t.InvestType = COALESCE(InvestType, t.InvestType), t.TrustName = TrustName, t.TrustDate = TrustDate,
           t.TrustAddress1 = TrustAddress1, t.TrustAddress2 = TrustAddress2, t.TrustCity = TrustCity,
           t.TrustState = TrustState, t.TrustCountry = TrustCountry, t.TrustZipCode = TrustZipCode,
           t.SigningTrusteeFirstName = SigningTrusteeFirstName, t.SigningTrusteeLastName = SigningTrusteeLastName,
           t.SigningTrusteeAddress1 = SigningTrusteeAddress1, t.SigningTrusteeAddress2 = SigningTrusteeAddress2,
           t.SigningTrusteeCity = SigningTrusteeCity, t.SigningTrusteeState = SigningTrusteeState,
           t.SigningTrusteeCountry = SigningTrusteeCountry, t.SigningTrusteeZipCode = SigningTrusteeZipCode,
           t.SigningTrusteeDateOfBirth = SigningTrusteeDateOfBirth, t.SigningTrusteePhoneNo = SigningTrusteePhoneNo,
           t.UpdatedBy = COALESCE(UpdatedBy, Email), t.UpdatedDate = NOW()
     WHERE t.InvestorId = v_id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- Sign-up step: IRA custodian and account holder, by e-mail. QStatus 1 / 0.
DROP PROCEDURE IF EXISTS FEInvestorsIRAUpdate;
DELIMITER //
CREATE PROCEDURE FEInvestorsIRAUpdate(
  OUT QStatus BIGINT,
  IN Email VARCHAR(250) CHARSET utf8mb4,
  IN InvestType VARCHAR(250) CHARSET utf8mb4,
  IN IRADetails TEXT CHARSET utf8mb4,
  IN IRAName VARCHAR(250) CHARSET utf8mb4,
  IN IRAEmail VARCHAR(250) CHARSET utf8mb4,
  IN IRAAddress1 VARCHAR(250) CHARSET utf8mb4,
  IN IRAAddress2 VARCHAR(250) CHARSET utf8mb4,
  IN IRACity VARCHAR(250) CHARSET utf8mb4,
  IN IRAState VARCHAR(250) CHARSET utf8mb4,
  IN IRACountry VARCHAR(250) CHARSET utf8mb4,
  IN IRAZipCode VARCHAR(250) CHARSET utf8mb4,
  IN IRAEmployeeNo VARCHAR(250) CHARSET utf8mb4,
  IN IRAAccountNo VARCHAR(250) CHARSET utf8mb4,
  IN IRACheckbox VARCHAR(250) CHARSET utf8mb4,
  IN IndividualFirstName VARCHAR(250) CHARSET utf8mb4,
  IN IndividualLastName VARCHAR(250) CHARSET utf8mb4,
  IN IndividualEmail VARCHAR(250) CHARSET utf8mb4,
  IN IndividualAddress1 VARCHAR(250) CHARSET utf8mb4,
  IN IndividualAddress2 VARCHAR(250) CHARSET utf8mb4,
  IN IndividualCity VARCHAR(250) CHARSET utf8mb4,
  IN IndividualState VARCHAR(250) CHARSET utf8mb4,
  IN IndividualCountry VARCHAR(250) CHARSET utf8mb4,
  IN IndividualZipCode VARCHAR(250) CHARSET utf8mb4,
  IN IndividualDateOfBirth DATETIME,
  IN IndividualPhoneNo VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT;
  SELECT t.InvestorId INTO v_id FROM Investors t WHERE t.Email = Email LIMIT 1;
  IF v_id IS NULL THEN
    SET QStatus = 0;
  ELSE
    UPDATE Investors t
       SET t.InvestType = COALESCE(InvestType, t.InvestType), t.IRADetails = IRADetails, t.IRAName = IRAName,
           t.IRAEmail = IRAEmail, t.IRAAddress1 = IRAAddress1, t.IRAAddress2 = IRAAddress2, t.IRACity = IRACity,
           t.IRAState = IRAState, t.IRACountry = IRACountry, t.IRAZipCode = IRAZipCode, t.IRAEmployeeNo = IRAEmployeeNo,
           t.IRAAccountNo = IRAAccountNo, t.IRACheckbox = IRACheckbox, t.IndividualFirstName = IndividualFirstName,
           t.IndividualLastName = IndividualLastName, t.IndividualEmail = IndividualEmail, t.IndividualAddress1 = IndividualAddress1,
           t.IndividualAddress2 = IndividualAddress2, t.IndividualCity = IndividualCity, t.IndividualState = IndividualState,
           t.IndividualCountry = IndividualCountry, t.IndividualZipCode = IndividualZipCode, t.IndividualDateOfBirth = IndividualDateOfBirth,
           t.IndividualPhoneNo = IndividualPhoneNo, t.UpdatedBy = COALESCE(UpdatedBy, Email),
           t.UpdatedDate = NOW()
     WHERE t.InvestorId = v_id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- Sign-up step: new-profile details, by e-mail. QStatus 1 / 0.
DROP PROCEDURE IF EXISTS FEInvestorsNewProfileUpdate;
DELIMITER //
CREATE PROCEDURE FEInvestorsNewProfileUpdate(
  OUT QStatus BIGINT,
  IN Email VARCHAR(250) CHARSET utf8mb4,
  IN InvestType VARCHAR(250) CHARSET utf8mb4,
  IN NewProfileFirstName VARCHAR(250) CHARSET utf8mb4,
  IN NewProfileLastName VARCHAR(250) CHARSET utf8mb4,
  IN NewProfileAddress1 VARCHAR(250) CHARSET utf8mb4,
  IN NewProfileAddress2 VARCHAR(250) CHARSET utf8mb4,
  IN NewProfileCity VARCHAR(250) CHARSET utf8mb4,
  IN NewProfileState VARCHAR(250) CHARSET utf8mb4,
  IN NewProfileCountry VARCHAR(250) CHARSET utf8mb4,
  IN NewProfileZipCode VARCHAR(250) CHARSET utf8mb4,
  IN NewProfileDateOfBirth DATETIME,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT;
  SELECT t.InvestorId INTO v_id FROM Investors t WHERE t.Email = Email LIMIT 1;
  IF v_id IS NULL THEN
    SET QStatus = 0;
  ELSE
    UPDATE Investors t
       SET t.InvestType = COALESCE(InvestType, t.InvestType), t.NewProfileFirstName = NewProfileFirstName,
           t.NewProfileLastName = NewProfileLastName, t.NewProfileAddress1 = NewProfileAddress1,
           t.NewProfileAddress2 = NewProfileAddress2, t.NewProfileCity = NewProfileCity, t.NewProfileState = NewProfileState,
           t.NewProfileCountry = NewProfileCountry, t.NewProfileZipCode = NewProfileZipCode, t.NewProfileDateOfBirth = NewProfileDateOfBirth,
           t.UpdatedBy = COALESCE(UpdatedBy, Email), t.UpdatedDate = NOW()
     WHERE t.InvestorId = v_id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- The investor has submitted the lawyer documents: stores the flag the caller sends in
-- NewProfileFirstName ('true') and moves a 'Login Approved' investor to 'Document Pending'.
-- By e-mail; QStatus 1 / 0 (unknown e-mail).
DROP PROCEDURE IF EXISTS FEInvestorsUpdateDocument;
DELIMITER //
CREATE PROCEDURE FEInvestorsUpdateDocument(
  OUT QStatus BIGINT,
  IN Email VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4,
  IN NewProfileFirstName VARCHAR(250) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT;
  SELECT t.InvestorId INTO v_id FROM Investors t WHERE t.Email = Email LIMIT 1;
  IF v_id IS NULL THEN
    SET QStatus = 0;
  ELSE
    UPDATE Investors t
       SET t.NewProfileFirstName = NewProfileFirstName, t.InvestorStatus = IF(t.InvestorStatus = 'Login Approved', 'Document Pending', t.InvestorStatus),
           t.UpdatedBy = COALESCE(UpdatedBy, Email), t.UpdatedDate = NOW()
     WHERE t.InvestorId = v_id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- Payment type and terms accepted (AcceptedDate set when accepted), by e-mail. QStatus 1 / 0.
DROP PROCEDURE IF EXISTS FEInvestorsUpdatePaymentConformation;
DELIMITER //
CREATE PROCEDURE FEInvestorsUpdatePaymentConformation(
  OUT QStatus BIGINT,
  IN Email VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4,
  IN PaymentType VARCHAR(250) CHARSET utf8mb4,
  IN TermsConditions TINYINT(1))
BEGIN
  DECLARE v_id BIGINT;
  SELECT t.InvestorId INTO v_id FROM Investors t WHERE t.Email = Email LIMIT 1;
  IF v_id IS NULL THEN
    SET QStatus = 0;
  ELSE
    UPDATE Investors t
       SET t.PaymentType = PaymentType, t.TermsConditions = TermsConditions, t.AcceptedDate = IF(TermsConditions = 1, NOW(), t.AcceptedDate),
           t.UpdatedBy = COALESCE(UpdatedBy, Email), t.UpdatedDate = NOW()
     WHERE t.InvestorId = v_id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- The investor's confirmation text, by e-mail. QStatus 1 / 0.
DROP PROCEDURE IF EXISTS FEInverstorConformationUpdate;
DELIMITER //
CREATE PROCEDURE FEInverstorConformationUpdate(
  OUT QStatus BIGINT,
  IN Email VARCHAR(250) CHARSET utf8mb4,
  IN InverstorConformation TEXT CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT;
  SELECT t.InvestorId INTO v_id FROM Investors t WHERE t.Email = Email LIMIT 1;
  IF v_id IS NULL THEN
    SET QStatus = 0;
  ELSE
    UPDATE Investors t
       SET t.InverstorConformation = InverstorConformation, t.UpdatedBy = COALESCE(UpdatedBy, Email),
           t.UpdatedDate = NOW()
     WHERE t.InvestorId = v_id;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- One investor by e-mail (all columns plus InvestorName); QStatus 1 when found, else 0.
DROP PROCEDURE IF EXISTS InvestorsGetByEmail;
DELIMITER //
CREATE PROCEDURE InvestorsGetByEmail(IN Email VARCHAR(250) CHARSET utf8mb4, OUT QStatus BIGINT)
BEGIN
  SELECT t.*, CONCAT_WS(' ', t.FirstName, t.LastName) AS InvestorName
    FROM Investors t WHERE t.Email = Email;
  SET QStatus = IF(FOUND_ROWS() > 0, 1, 0);
END //
DELIMITER ;

-- E-mail availability check for sign-up: the investor using this e-mail, if any; QStatus 1 when found.
DROP PROCEDURE IF EXISTS FEInvestorsGetByEmailandSSNO;
DELIMITER //
CREATE PROCEDURE FEInvestorsGetByEmailandSSNO(IN Email VARCHAR(250) CHARSET utf8mb4, OUT QStatus BIGINT)
BEGIN
  SELECT t.InvestorId, t.InvestorNo, t.FirstName, t.LastName, t.Email, t.PhoneNo, t.WhatsAppNo, t.SSNNo
    FROM Investors t WHERE t.Email = Email;
  SET QStatus = IF(FOUND_ROWS() > 0, 1, 0);
END //
DELIMITER ;

-- Investor front-end page: table 0 = the investor with this e-mail, table 1 = that investor's
-- documents (both tables always returned, empty when not found); QStatus 1 when found, else 0.
DROP PROCEDURE IF EXISTS FEInvestorsGetByEmail;
DELIMITER //
CREATE PROCEDURE FEInvestorsGetByEmail(IN Email VARCHAR(250) CHARSET utf8mb4, OUT QStatus BIGINT)
BEGIN
  DECLARE v_id BIGINT;
  SELECT t.InvestorId INTO v_id FROM Investors t WHERE t.Email = Email LIMIT 1;
  SELECT t.* FROM Investors t WHERE t.InvestorId = v_id;
  SELECT d.* FROM InvestorDocuments d WHERE d.InvestorId = v_id ORDER BY d.InsertedDate, d.DocumentId;
  SET QStatus = IF(v_id IS NULL, 0, 1);
END //
DELIMITER ;

-- ============================== InvestorStatus ==============================

-- Active statuses in display order (for the status drop-down); QStatus 1 when there is any.
DROP PROCEDURE IF EXISTS InvestorStatusGetList;
DELIMITER //
CREATE PROCEDURE InvestorStatusGetList(OUT QStatus BIGINT)
BEGIN
  SELECT t.Id, t.Name, t.IsActive, t.OrderNo, t.UpdatedBy, t.UpdatedDate FROM InvestorStatus t
   WHERE t.IsActive = 1
   ORDER BY t.OrderNo, t.Name;
  SET QStatus = IF(FOUND_ROWS() > 0, 1, 0);
END //
DELIMITER ;

-- No id: insert at the end of the order (1); id: update (2). IsActive NULL (the DAL sends false as NULL) is 0;
-- name used by another status: 3; no name or unknown id: 0.
DROP PROCEDURE IF EXISTS InvestorStatusInsert;
DELIMITER //
CREATE PROCEDURE InvestorStatusInsert(
  OUT QStatus BIGINT,
  IN Id BIGINT,
  IN Name VARCHAR(250) CHARSET utf8mb4,
  IN IsActive TINYINT(1),
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedDate DATETIME)
BEGIN
  DECLARE v_date DATETIME DEFAULT IF(UpdatedDate IS NULL OR UpdatedDate < '1900-01-01', NOW(), UpdatedDate);
  IF Name IS NULL OR Name = '' THEN
    SET QStatus = 0;
  ELSEIF EXISTS (SELECT 1 FROM InvestorStatus t WHERE t.Name = Name AND (Id IS NULL OR t.Id <> Id)) THEN
    SET QStatus = 3;
  ELSEIF Id IS NULL THEN
    INSERT INTO InvestorStatus (Name, IsActive, OrderNo, UpdatedBy, UpdatedDate)
    SELECT Name, IFNULL(IsActive, 0), IFNULL(MAX(s.OrderNo), 0) + 1, UpdatedBy, v_date FROM InvestorStatus s;
    SET QStatus = 1;
  ELSEIF NOT EXISTS (SELECT 1 FROM InvestorStatus t WHERE t.Id = Id) THEN
    SET QStatus = 0;
  ELSE
    UPDATE InvestorStatus t
       SET t.Name = Name, t.IsActive = IFNULL(IsActive, 0), t.UpdatedBy = UpdatedBy, t.UpdatedDate = v_date
     WHERE t.Id = Id;
    SET QStatus = 2;
  END IF;
END //
DELIMITER ;

-- Paged statuses (Search on name and updater; Sort on Name, IsActive, OrderNo, UpdatedBy, UpdatedDate).
DROP PROCEDURE IF EXISTS InvestorStatusGetListByVariable;
DELIMITER //
CREATE PROCEDURE InvestorStatusGetListByVariable(
  IN Search VARCHAR(200) CHARSET utf8mb4,
  IN Sort VARCHAR(100) CHARSET utf8mb4,
  IN PageNo INT,
  IN Items INT,
  OUT Total INT)
BEGIN
  DECLARE v_items INT DEFAULT IF(Items IS NULL OR Items < 1, 25, Items);
  DECLARE v_offset INT DEFAULT (GREATEST(IFNULL(PageNo, 1), 1) - 1) * IF(Items IS NULL OR Items < 1, 25, Items);
  SELECT COUNT(*) INTO Total FROM InvestorStatus t
   WHERE (Search IS NULL OR Search = ''
         OR t.Name LIKE CONCAT('%', Search, '%')
         OR t.UpdatedBy LIKE CONCAT('%', Search, '%'));
  SELECT x.* FROM (
    SELECT t.Id, t.Name, t.IsActive, t.OrderNo, t.UpdatedBy, t.UpdatedDate, ROW_NUMBER() OVER (
      ORDER BY CASE WHEN Sort = 'Name ASC' THEN t.Name END ASC,
             CASE WHEN Sort = 'Name DESC' THEN t.Name END DESC,
             CASE WHEN Sort = 'IsActive ASC' THEN t.IsActive END ASC,
             CASE WHEN Sort = 'IsActive DESC' THEN t.IsActive END DESC,
             CASE WHEN Sort = 'OrderNo ASC' THEN t.OrderNo END ASC,
             CASE WHEN Sort = 'OrderNo DESC' THEN t.OrderNo END DESC,
             CASE WHEN Sort = 'UpdatedBy ASC' THEN t.UpdatedBy END ASC,
             CASE WHEN Sort = 'UpdatedBy DESC' THEN t.UpdatedBy END DESC,
             CASE WHEN Sort = 'UpdatedDate ASC' THEN t.UpdatedDate END ASC,
             CASE WHEN Sort = 'UpdatedDate DESC' THEN t.UpdatedDate END DESC,
             t.UpdatedDate DESC,
             t.Id DESC) AS RId
      FROM InvestorStatus t
     WHERE (Search IS NULL OR Search = ''
             OR t.Name LIKE CONCAT('%', Search, '%')
             OR t.UpdatedBy LIKE CONCAT('%', Search, '%'))) x
   ORDER BY x.RId
   LIMIT v_items OFFSET v_offset;
END //
DELIMITER ;

-- One status; QStatus 1 when found, else 0.
DROP PROCEDURE IF EXISTS InvestorStatusGetById;
DELIMITER //
CREATE PROCEDURE InvestorStatusGetById(IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  SELECT t.Id, t.Name, t.IsActive, t.OrderNo, t.UpdatedBy, t.UpdatedDate FROM InvestorStatus t WHERE t.Id = Id;
  SET QStatus = IF(FOUND_ROWS() > 0, 1, 0);
END //
DELIMITER ;

-- Deletes a status no investor has; QStatus 1, or 0 when not found or still in use.
DROP PROCEDURE IF EXISTS InvestorStatusDelete;
DELIMITER //
CREATE PROCEDURE InvestorStatusDelete(IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  IF EXISTS (SELECT 1 FROM InvestorStatus t WHERE t.Id = Id
               AND NOT EXISTS (SELECT 1 FROM Investors i WHERE i.InvestorStatus = t.Name)) THEN
    DELETE t FROM InvestorStatus t WHERE t.Id = Id;
    SET QStatus = 1;
  ELSE
    SET QStatus = 0;
  END IF;
END //
DELIMITER ;

-- Sets a status's display position; QStatus 1, or 0 when not found.
DROP PROCEDURE IF EXISTS InvestorStatusUpdateOrderBy;
DELIMITER //
CREATE PROCEDURE InvestorStatusUpdateOrderBy(IN Id BIGINT, IN OrderNo BIGINT, OUT QStatus BIGINT)
BEGIN
  IF EXISTS (SELECT 1 FROM InvestorStatus t WHERE t.Id = Id) THEN
    UPDATE InvestorStatus t SET t.OrderNo = IFNULL(OrderNo, 0), t.UpdatedDate = NOW() WHERE t.Id = Id;
    SET QStatus = 1;
  ELSE
    SET QStatus = 0;
  END IF;
END //
DELIMITER ;

-- Switches a status between active and inactive; QStatus 1, or 0 when not found.
DROP PROCEDURE IF EXISTS InvestorStatusUpdateStatus;
DELIMITER //
CREATE PROCEDURE InvestorStatusUpdateStatus(IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  IF EXISTS (SELECT 1 FROM InvestorStatus t WHERE t.Id = Id) THEN
    UPDATE InvestorStatus t SET t.IsActive = 1 - t.IsActive, t.UpdatedDate = NOW() WHERE t.Id = Id;
    SET QStatus = 1;
  ELSE
    SET QStatus = 0;
  END IF;
END //
DELIMITER ;

-- ============================== InvestorDocuments ==============================

-- Admin upload. No id: new document of InvestorId (1); id: update (2; no new file, status or reason keeps the stored one);
-- unknown investor or document: 0. DocumentUrl in: the file's extension, or 'NA' for no file;
-- out: the name to save the upload under ("<DocumentId>.<ext>"), or 'NA' when no file is stored.
DROP PROCEDURE IF EXISTS InvestorDocumentsInsert;
DELIMITER //
CREATE PROCEDURE InvestorDocumentsInsert(
  OUT QStatus BIGINT,
  IN DocumentId BIGINT,
  IN InvestorId BIGINT,
  IN DocumentName VARCHAR(250) CHARSET utf8mb4,
  INOUT DocumentUrl VARCHAR(512) CHARSET utf8mb4,
  IN DocumentStatus VARCHAR(250) CHARSET utf8mb4,
  IN RejectionReason TEXT CHARSET utf8mb4,
  IN AdminComments TEXT CHARSET utf8mb4,
  IN InsertedBy VARCHAR(250) CHARSET utf8mb4,
  IN InsertedDate DATETIME,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedDate DATETIME)
BEGIN
  DECLARE v_id BIGINT;
  DECLARE v_file VARCHAR(512) CHARSET utf8mb4;
  IF DocumentId IS NULL THEN
    IF NOT EXISTS (SELECT 1 FROM Investors i WHERE i.InvestorId = InvestorId) THEN
      SET QStatus = 0, DocumentUrl = 'NA';
    ELSE
      INSERT INTO InvestorDocuments (InvestorId, DocumentName, DocumentStatus, RejectionReason, AdminComments,
                                     InsertedBy, InsertedDate, UpdatedBy, UpdatedDate)
      VALUES (InvestorId, DocumentName, IFNULL(DocumentStatus, 'Pending'), RejectionReason, AdminComments,
              InsertedBy, IF(InsertedDate IS NULL OR InsertedDate < '1900-01-01', NOW(), InsertedDate), UpdatedBy, IF(UpdatedDate IS NULL OR UpdatedDate < '1900-01-01', NOW(), UpdatedDate));
      SET v_id = LAST_INSERT_ID();
      SET v_file = InvestorUploadFileName(v_id, DocumentUrl);
      UPDATE InvestorDocuments d SET d.DocumentUrl = v_file WHERE d.DocumentId = v_id;
      SET QStatus = 1, DocumentUrl = IFNULL(v_file, 'NA');
    END IF;
  ELSEIF NOT EXISTS (SELECT 1 FROM InvestorDocuments d WHERE d.DocumentId = DocumentId) THEN
    SET QStatus = 0, DocumentUrl = 'NA';
  ELSE
    SET v_file = InvestorUploadFileName(DocumentId, DocumentUrl);
    UPDATE InvestorDocuments d
       SET d.DocumentName = DocumentName, d.DocumentUrl = IFNULL(v_file, d.DocumentUrl),
           d.DocumentStatus = IFNULL(DocumentStatus, d.DocumentStatus), d.RejectionReason = IFNULL(RejectionReason, d.RejectionReason),
           d.AdminComments = AdminComments, d.UpdatedBy = UpdatedBy, d.UpdatedDate = IF(UpdatedDate IS NULL OR UpdatedDate < '1900-01-01', NOW(), UpdatedDate)
     WHERE d.DocumentId = DocumentId;
    SET QStatus = 2, DocumentUrl = IFNULL(v_file, 'NA');
  END IF;
END //
DELIMITER ;

-- Paged documents of one investor (InvestorId 0 = all), with the investor's Name and Email;
-- Search on name, status, reasons and comments; Sort on DocumentName, DocumentStatus, RejectionReason,
-- VerifiedDate, InsertedDate, UpdatedDate.
DROP PROCEDURE IF EXISTS InvestorDocumentsGetListByVariable;
DELIMITER //
CREATE PROCEDURE InvestorDocumentsGetListByVariable(
  IN InvestorId BIGINT,
  IN Search VARCHAR(200) CHARSET utf8mb4,
  IN Sort VARCHAR(100) CHARSET utf8mb4,
  IN PageNo INT,
  IN Items INT,
  OUT Total INT)
BEGIN
  DECLARE v_items INT DEFAULT IF(Items IS NULL OR Items < 1, 25, Items);
  DECLARE v_offset INT DEFAULT (GREATEST(IFNULL(PageNo, 1), 1) - 1) * IF(Items IS NULL OR Items < 1, 25, Items);
  SELECT COUNT(*) INTO Total FROM InvestorDocuments d
   WHERE (IFNULL(InvestorId, 0) = 0 OR d.InvestorId = InvestorId)
     AND (Search IS NULL OR Search = ''
             OR d.DocumentName LIKE CONCAT('%', Search, '%')
             OR d.DocumentStatus LIKE CONCAT('%', Search, '%')
             OR d.RejectionReason LIKE CONCAT('%', Search, '%')
             OR d.AdminComments LIKE CONCAT('%', Search, '%')
             OR d.InvestorComments LIKE CONCAT('%', Search, '%'));
  SELECT x.* FROM (
    SELECT d.DocumentId, d.InvestorId, d.DocumentName, d.DocumentUrl, d.DocumentStatus, d.RejectionReason,
           d.AdminComments, d.InvestorComments, d.VerifiedDate, d.InsertedBy, d.InsertedDate, d.UpdatedBy,
           d.UpdatedDate, CONCAT_WS(' ', i.FirstName, i.LastName) AS Name, i.Email,
           ROW_NUMBER() OVER (
      ORDER BY CASE WHEN Sort = 'DocumentName ASC' THEN d.DocumentName END ASC,
             CASE WHEN Sort = 'DocumentName DESC' THEN d.DocumentName END DESC,
             CASE WHEN Sort = 'DocumentStatus ASC' THEN d.DocumentStatus END ASC,
             CASE WHEN Sort = 'DocumentStatus DESC' THEN d.DocumentStatus END DESC,
             CASE WHEN Sort = 'RejectionReason ASC' THEN d.RejectionReason END ASC,
             CASE WHEN Sort = 'RejectionReason DESC' THEN d.RejectionReason END DESC,
             CASE WHEN Sort = 'VerifiedDate ASC' THEN d.VerifiedDate END ASC,
             CASE WHEN Sort = 'VerifiedDate DESC' THEN d.VerifiedDate END DESC,
             CASE WHEN Sort = 'InsertedDate ASC' THEN d.InsertedDate END ASC,
             CASE WHEN Sort = 'InsertedDate DESC' THEN d.InsertedDate END DESC,
             CASE WHEN Sort = 'UpdatedDate ASC' THEN d.UpdatedDate END ASC,
             CASE WHEN Sort = 'UpdatedDate DESC' THEN d.UpdatedDate END DESC,
             d.UpdatedDate DESC,
             d.DocumentId DESC) AS RId
      FROM InvestorDocuments d
      LEFT JOIN Investors i ON i.InvestorId = d.InvestorId
     WHERE (IFNULL(InvestorId, 0) = 0 OR d.InvestorId = InvestorId)
         AND (Search IS NULL OR Search = ''
                 OR d.DocumentName LIKE CONCAT('%', Search, '%')
                 OR d.DocumentStatus LIKE CONCAT('%', Search, '%')
                 OR d.RejectionReason LIKE CONCAT('%', Search, '%')
                 OR d.AdminComments LIKE CONCAT('%', Search, '%')
                 OR d.InvestorComments LIKE CONCAT('%', Search, '%'))) x
   ORDER BY x.RId
   LIMIT v_items OFFSET v_offset;
END //
DELIMITER ;

-- One document with its investor's Name and Email; QStatus 1 when found, else 0.
DROP PROCEDURE IF EXISTS InvestorDocumentsGetById;
DELIMITER //
CREATE PROCEDURE InvestorDocumentsGetById(IN DocumentId BIGINT, OUT QStatus BIGINT)
BEGIN
  SELECT d.DocumentId, d.InvestorId, d.DocumentName, d.DocumentUrl, d.DocumentStatus, d.RejectionReason,
         d.AdminComments, d.InvestorComments, d.VerifiedDate, d.InsertedBy, d.InsertedDate, d.UpdatedBy,
         d.UpdatedDate, CONCAT_WS(' ', i.FirstName, i.LastName) AS Name, i.Email
    FROM InvestorDocuments d
    LEFT JOIN Investors i ON i.InvestorId = d.InvestorId
   WHERE d.DocumentId = DocumentId;
  SET QStatus = IF(FOUND_ROWS() > 0, 1, 0);
END //
DELIMITER ;

-- QStatus 1 when deleted, 0 when not found.
DROP PROCEDURE IF EXISTS InvestorDocumentsDelete;
DELIMITER //
CREATE PROCEDURE InvestorDocumentsDelete(IN DocumentId BIGINT, OUT QStatus BIGINT)
BEGIN
  IF EXISTS (SELECT 1 FROM InvestorDocuments d WHERE d.DocumentId = DocumentId) THEN
    DELETE d FROM InvestorDocuments d WHERE d.DocumentId = DocumentId;
    SET QStatus = 1;
  ELSE
    SET QStatus = 0;
  END IF;
END //
DELIMITER ;

-- Admin review of a document: sets DocumentStatus; the rejection reason is kept only for 'Reject';
-- 'Verified'/'Approved' stamp VerifiedDate. QStatus 1, or 0 when not found.
DROP PROCEDURE IF EXISTS InvestorDocumentsUpdateStatus;
DELIMITER //
CREATE PROCEDURE InvestorDocumentsUpdateStatus(
  IN DocumentId BIGINT,
  OUT QStatus BIGINT,
  IN Status VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4,
  IN RejectionReason TEXT CHARSET utf8mb4)
BEGIN
  IF EXISTS (SELECT 1 FROM InvestorDocuments d WHERE d.DocumentId = DocumentId) THEN
    UPDATE InvestorDocuments d
       SET d.DocumentStatus = Status,
           d.RejectionReason = IF(Status = 'Reject', NULLIF(RejectionReason, ''), NULL),
           d.VerifiedDate = IF(Status IN ('Verified', 'Approved'), NOW(), d.VerifiedDate),
           d.UpdatedBy = UpdatedBy, d.UpdatedDate = NOW()
     WHERE d.DocumentId = DocumentId;
    SET QStatus = 1;
  ELSE
    SET QStatus = 0;
  END IF;
END //
DELIMITER ;

-- Investor's own upload: always a new document (1) with its new DocumentId and the file name in
-- DocumentUrl (as InvestorDocumentsInsert); unknown investor: 0.
DROP PROCEDURE IF EXISTS FEInvestorDocumentsInsert;
DELIMITER //
CREATE PROCEDURE FEInvestorDocumentsInsert(
  OUT QStatus BIGINT,
  OUT DocumentId BIGINT,
  IN InvestorId BIGINT,
  IN DocumentName VARCHAR(250) CHARSET utf8mb4,
  INOUT DocumentUrl VARCHAR(512) CHARSET utf8mb4,
  IN DocumentStatus VARCHAR(250) CHARSET utf8mb4,
  IN RejectionReason TEXT CHARSET utf8mb4,
  IN AdminComments TEXT CHARSET utf8mb4,
  IN InvestorComments TEXT CHARSET utf8mb4,
  IN InsertedBy VARCHAR(250) CHARSET utf8mb4,
  IN InsertedDate DATETIME,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedDate DATETIME)
BEGIN
  DECLARE v_file VARCHAR(512) CHARSET utf8mb4;
  IF NOT EXISTS (SELECT 1 FROM Investors i WHERE i.InvestorId = InvestorId) THEN
    SET QStatus = 0, DocumentId = 0, DocumentUrl = 'NA';
  ELSE
    INSERT INTO InvestorDocuments (InvestorId, DocumentName, DocumentStatus, RejectionReason, AdminComments,
                                   InvestorComments, InsertedBy, InsertedDate, UpdatedBy, UpdatedDate)
    VALUES (InvestorId, DocumentName, IFNULL(DocumentStatus, 'Pending'), RejectionReason, AdminComments,
            InvestorComments, InsertedBy, IF(InsertedDate IS NULL OR InsertedDate < '1900-01-01', NOW(), InsertedDate), UpdatedBy, IF(UpdatedDate IS NULL OR UpdatedDate < '1900-01-01', NOW(), UpdatedDate));
    SET DocumentId = LAST_INSERT_ID();
    SET v_file = InvestorUploadFileName(DocumentId, DocumentUrl);
    UPDATE InvestorDocuments d SET d.DocumentUrl = v_file WHERE d.DocumentId = DocumentId;
    SET QStatus = 1, DocumentUrl = IFNULL(v_file, 'NA');
  END IF;
END //
DELIMITER ;

-- ============================== InvestorMOU (MOU and wire transfer) ==============================

-- MOU file upload (DocumentType 'MOU'). No id: new row (1); id: replaces the file (2);
-- unknown investor, or id not an MOU row: 0. DocumentUrl in/out as in InvestorDocumentsInsert ("<Id>.<ext>").
DROP PROCEDURE IF EXISTS InvestorMOUInsert;
DELIMITER //
CREATE PROCEDURE InvestorMOUInsert(
  OUT QStatus BIGINT,
  IN Id BIGINT,
  IN InvestorId BIGINT,
  INOUT DocumentUrl VARCHAR(512) CHARSET utf8mb4,
  IN InsertedBy VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT;
  DECLARE v_file VARCHAR(512) CHARSET utf8mb4;
  IF Id IS NULL THEN
    IF NOT EXISTS (SELECT 1 FROM Investors i WHERE i.InvestorId = InvestorId) THEN
      SET QStatus = 0, DocumentUrl = 'NA';
    ELSE
      INSERT INTO InvestorMOU (InvestorId, DocumentType, Status, InsertedBy, InsertedDate, UpdatedBy, UpdatedDate)
      VALUES (InvestorId, 'MOU', 'Pending', InsertedBy, NOW(), UpdatedBy, NOW());
      SET v_id = LAST_INSERT_ID();
      SET v_file = InvestorUploadFileName(v_id, DocumentUrl);
      UPDATE InvestorMOU m SET m.DocumentUrl = v_file WHERE m.Id = v_id;
      SET QStatus = 1, DocumentUrl = IFNULL(v_file, 'NA');
    END IF;
  ELSEIF NOT EXISTS (SELECT 1 FROM InvestorMOU m WHERE m.Id = Id AND m.DocumentType = 'MOU') THEN
    SET QStatus = 0, DocumentUrl = 'NA';
  ELSE
    SET v_file = InvestorUploadFileName(Id, DocumentUrl);
    UPDATE InvestorMOU m
       SET m.DocumentUrl = IFNULL(v_file, m.DocumentUrl), m.UpdatedBy = UpdatedBy, m.UpdatedDate = NOW()
     WHERE m.Id = Id;
    SET QStatus = 2, DocumentUrl = IFNULL(v_file, 'NA');
  END IF;
END //
DELIMITER ;

-- Wire-transfer receipt upload (DocumentType 'Wire'). No id: new row (1); id: replaces the file (2);
-- unknown investor, or id not a Wire row: 0. DocumentUrl in/out as in InvestorDocumentsInsert ("<Id>.<ext>").
DROP PROCEDURE IF EXISTS InvestorWireInsert;
DELIMITER //
CREATE PROCEDURE InvestorWireInsert(
  OUT QStatus BIGINT,
  IN Id BIGINT,
  IN InvestorId BIGINT,
  INOUT DocumentUrl VARCHAR(512) CHARSET utf8mb4,
  IN InsertedBy VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT;
  DECLARE v_file VARCHAR(512) CHARSET utf8mb4;
  IF Id IS NULL THEN
    IF NOT EXISTS (SELECT 1 FROM Investors i WHERE i.InvestorId = InvestorId) THEN
      SET QStatus = 0, DocumentUrl = 'NA';
    ELSE
      INSERT INTO InvestorMOU (InvestorId, DocumentType, Status, InsertedBy, InsertedDate, UpdatedBy, UpdatedDate)
      VALUES (InvestorId, 'Wire', 'Pending', InsertedBy, NOW(), UpdatedBy, NOW());
      SET v_id = LAST_INSERT_ID();
      SET v_file = InvestorUploadFileName(v_id, DocumentUrl);
      UPDATE InvestorMOU m SET m.DocumentUrl = v_file WHERE m.Id = v_id;
      SET QStatus = 1, DocumentUrl = IFNULL(v_file, 'NA');
    END IF;
  ELSEIF NOT EXISTS (SELECT 1 FROM InvestorMOU m WHERE m.Id = Id AND m.DocumentType = 'Wire') THEN
    SET QStatus = 0, DocumentUrl = 'NA';
  ELSE
    SET v_file = InvestorUploadFileName(Id, DocumentUrl);
    UPDATE InvestorMOU m
       SET m.DocumentUrl = IFNULL(v_file, m.DocumentUrl), m.UpdatedBy = UpdatedBy, m.UpdatedDate = NOW()
     WHERE m.Id = Id;
    SET QStatus = 2, DocumentUrl = IFNULL(v_file, 'NA');
  END IF;
END //
DELIMITER ;

-- Paged MOU rows of one investor (InvestorId 0 = all) with the investor's Name and Email; Search on
-- file name, status, reason, users; Sort on DocumentUrl, Status, InsertedBy, InsertedDate, UpdatedDate.
DROP PROCEDURE IF EXISTS InvestorMOUGetListByVariable;
DELIMITER //
CREATE PROCEDURE InvestorMOUGetListByVariable(
  IN InvestorId BIGINT,
  IN Search VARCHAR(200) CHARSET utf8mb4,
  IN Sort VARCHAR(100) CHARSET utf8mb4,
  IN PageNo INT,
  IN Items INT,
  OUT Total INT)
BEGIN
  DECLARE v_items INT DEFAULT IF(Items IS NULL OR Items < 1, 25, Items);
  DECLARE v_offset INT DEFAULT (GREATEST(IFNULL(PageNo, 1), 1) - 1) * IF(Items IS NULL OR Items < 1, 25, Items);
  SELECT COUNT(*) INTO Total FROM InvestorMOU m
   WHERE m.DocumentType = 'MOU' AND (IFNULL(InvestorId, 0) = 0 OR m.InvestorId = InvestorId)
     AND (Search IS NULL OR Search = ''
             OR m.DocumentUrl LIKE CONCAT('%', Search, '%')
             OR m.Status LIKE CONCAT('%', Search, '%')
             OR m.RejectionReason LIKE CONCAT('%', Search, '%')
             OR m.InsertedBy LIKE CONCAT('%', Search, '%')
             OR m.UpdatedBy LIKE CONCAT('%', Search, '%'));
  SELECT x.* FROM (
    SELECT m.Id, m.InvestorId, m.DocumentType, m.DocumentUrl, m.Status, m.RejectionReason, m.InsertedBy,
           m.InsertedDate, m.UpdatedBy, m.UpdatedDate, CONCAT_WS(' ', i.FirstName, i.LastName) AS Name, i.Email,
           ROW_NUMBER() OVER (
      ORDER BY CASE WHEN Sort = 'DocumentUrl ASC' THEN m.DocumentUrl END ASC,
             CASE WHEN Sort = 'DocumentUrl DESC' THEN m.DocumentUrl END DESC,
             CASE WHEN Sort = 'Status ASC' THEN m.Status END ASC,
             CASE WHEN Sort = 'Status DESC' THEN m.Status END DESC,
             CASE WHEN Sort = 'InsertedBy ASC' THEN m.InsertedBy END ASC,
             CASE WHEN Sort = 'InsertedBy DESC' THEN m.InsertedBy END DESC,
             CASE WHEN Sort = 'InsertedDate ASC' THEN m.InsertedDate END ASC,
             CASE WHEN Sort = 'InsertedDate DESC' THEN m.InsertedDate END DESC,
             CASE WHEN Sort = 'UpdatedDate ASC' THEN m.UpdatedDate END ASC,
             CASE WHEN Sort = 'UpdatedDate DESC' THEN m.UpdatedDate END DESC,
             m.UpdatedDate DESC,
             m.Id DESC) AS RId
      FROM InvestorMOU m
      LEFT JOIN Investors i ON i.InvestorId = m.InvestorId
     WHERE m.DocumentType = 'MOU' AND (IFNULL(InvestorId, 0) = 0 OR m.InvestorId = InvestorId)
         AND (Search IS NULL OR Search = ''
                 OR m.DocumentUrl LIKE CONCAT('%', Search, '%')
                 OR m.Status LIKE CONCAT('%', Search, '%')
                 OR m.RejectionReason LIKE CONCAT('%', Search, '%')
                 OR m.InsertedBy LIKE CONCAT('%', Search, '%')
                 OR m.UpdatedBy LIKE CONCAT('%', Search, '%'))) x
   ORDER BY x.RId
   LIMIT v_items OFFSET v_offset;
END //
DELIMITER ;

-- Paged Wire rows of one investor (InvestorId 0 = all) with the investor's Name and Email; Search on
-- file name, status, reason, users; Sort on DocumentUrl, Status, InsertedBy, InsertedDate, UpdatedDate.
DROP PROCEDURE IF EXISTS InvestorWireGetListByVariable;
DELIMITER //
CREATE PROCEDURE InvestorWireGetListByVariable(
  IN InvestorId BIGINT,
  IN Search VARCHAR(200) CHARSET utf8mb4,
  IN Sort VARCHAR(100) CHARSET utf8mb4,
  IN PageNo INT,
  IN Items INT,
  OUT Total INT)
BEGIN
  DECLARE v_items INT DEFAULT IF(Items IS NULL OR Items < 1, 25, Items);
  DECLARE v_offset INT DEFAULT (GREATEST(IFNULL(PageNo, 1), 1) - 1) * IF(Items IS NULL OR Items < 1, 25, Items);
  SELECT COUNT(*) INTO Total FROM InvestorMOU m
   WHERE m.DocumentType = 'Wire' AND (IFNULL(InvestorId, 0) = 0 OR m.InvestorId = InvestorId)
     AND (Search IS NULL OR Search = ''
             OR m.DocumentUrl LIKE CONCAT('%', Search, '%')
             OR m.Status LIKE CONCAT('%', Search, '%')
             OR m.RejectionReason LIKE CONCAT('%', Search, '%')
             OR m.InsertedBy LIKE CONCAT('%', Search, '%')
             OR m.UpdatedBy LIKE CONCAT('%', Search, '%'));
  SELECT x.* FROM (
    SELECT m.Id, m.InvestorId, m.DocumentType, m.DocumentUrl, m.Status, m.RejectionReason, m.InsertedBy,
           m.InsertedDate, m.UpdatedBy, m.UpdatedDate, CONCAT_WS(' ', i.FirstName, i.LastName) AS Name, i.Email,
           ROW_NUMBER() OVER (
      ORDER BY CASE WHEN Sort = 'DocumentUrl ASC' THEN m.DocumentUrl END ASC,
             CASE WHEN Sort = 'DocumentUrl DESC' THEN m.DocumentUrl END DESC,
             CASE WHEN Sort = 'Status ASC' THEN m.Status END ASC,
             CASE WHEN Sort = 'Status DESC' THEN m.Status END DESC,
             CASE WHEN Sort = 'InsertedBy ASC' THEN m.InsertedBy END ASC,
             CASE WHEN Sort = 'InsertedBy DESC' THEN m.InsertedBy END DESC,
             CASE WHEN Sort = 'InsertedDate ASC' THEN m.InsertedDate END ASC,
             CASE WHEN Sort = 'InsertedDate DESC' THEN m.InsertedDate END DESC,
             CASE WHEN Sort = 'UpdatedDate ASC' THEN m.UpdatedDate END ASC,
             CASE WHEN Sort = 'UpdatedDate DESC' THEN m.UpdatedDate END DESC,
             m.UpdatedDate DESC,
             m.Id DESC) AS RId
      FROM InvestorMOU m
      LEFT JOIN Investors i ON i.InvestorId = m.InvestorId
     WHERE m.DocumentType = 'Wire' AND (IFNULL(InvestorId, 0) = 0 OR m.InvestorId = InvestorId)
         AND (Search IS NULL OR Search = ''
                 OR m.DocumentUrl LIKE CONCAT('%', Search, '%')
                 OR m.Status LIKE CONCAT('%', Search, '%')
                 OR m.RejectionReason LIKE CONCAT('%', Search, '%')
                 OR m.InsertedBy LIKE CONCAT('%', Search, '%')
                 OR m.UpdatedBy LIKE CONCAT('%', Search, '%'))) x
   ORDER BY x.RId
   LIMIT v_items OFFSET v_offset;
END //
DELIMITER ;

-- One MOU or wire row with the investor's Name and Email; QStatus 1 when found, else 0.
DROP PROCEDURE IF EXISTS InvestorMOUGetById;
DELIMITER //
CREATE PROCEDURE InvestorMOUGetById(IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  SELECT m.Id, m.InvestorId, m.DocumentType, m.DocumentUrl, m.Status, m.RejectionReason, m.InsertedBy,
         m.InsertedDate, m.UpdatedBy, m.UpdatedDate, CONCAT_WS(' ', i.FirstName, i.LastName) AS Name, i.Email
    FROM InvestorMOU m
    LEFT JOIN Investors i ON i.InvestorId = m.InvestorId
   WHERE m.Id = Id;
  SET QStatus = IF(FOUND_ROWS() > 0, 1, 0);
END //
DELIMITER ;

-- Deletes an MOU or wire row; QStatus 1, or 0 when not found.
DROP PROCEDURE IF EXISTS InvestorMOUDelete;
DELIMITER //
CREATE PROCEDURE InvestorMOUDelete(IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  IF EXISTS (SELECT 1 FROM InvestorMOU m WHERE m.Id = Id) THEN
    DELETE m FROM InvestorMOU m WHERE m.Id = Id;
    SET QStatus = 1;
  ELSE
    SET QStatus = 0;
  END IF;
END //
DELIMITER ;

-- Admin review of an MOU or wire row (reason kept only for 'Reject'); QStatus 1, or 0 when not found.
DROP PROCEDURE IF EXISTS InvestorMOUUpdateStatus;
DELIMITER //
CREATE PROCEDURE InvestorMOUUpdateStatus(
  IN Id BIGINT,
  OUT QStatus BIGINT,
  IN Status VARCHAR(250) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(250) CHARSET utf8mb4,
  IN RejectionReason TEXT CHARSET utf8mb4)
BEGIN
  IF EXISTS (SELECT 1 FROM InvestorMOU m WHERE m.Id = Id) THEN
    UPDATE InvestorMOU m
       SET m.Status = Status, m.RejectionReason = IF(Status = 'Reject', NULLIF(RejectionReason, ''), NULL),
           m.UpdatedBy = UpdatedBy, m.UpdatedDate = NOW()
     WHERE m.Id = Id;
    SET QStatus = 1;
  ELSE
    SET QStatus = 0;
  END IF;
END //
DELIMITER ;

-- ============================== Seed ==============================
-- The statuses the code compares with, in the order an investor goes through them.
INSERT INTO InvestorStatus (Name, IsActive, OrderNo, UpdatedBy, UpdatedDate) VALUES
  ('Pending', 1, 1, 'system', NOW()),
  ('Login Approved', 1, 2, 'system', NOW()),
  ('Document Pending', 1, 3, 'system', NOW()),
  ('Document Verified', 1, 4, 'system', NOW()),
  ('MOU Sent', 1, 5, 'system', NOW()),
  ('MOU Sign Copy Received', 1, 6, 'system', NOW()),
  ('MOU Verified', 1, 7, 'system', NOW()),
  ('Approved', 1, 8, 'system', NOW()),
  ('Active', 1, 9, 'system', NOW()),
  ('Hold', 1, 10, 'system', NOW());
-- ---------------------------------------------------------------------------------------------
-- Users part: users, roles, user roles / rights, user educations and employment history, log
-- report. Procedures of DAL.Users and DAL.Roles. String parameters are declared utf8mb4 so that
-- they keep their text whatever the database's default character set is.
-- ---------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS Users;
CREATE TABLE Users (
  UserId BIGINT NOT NULL AUTO_INCREMENT,
  UserNumber VARCHAR(50) NULL,
  FirstName VARCHAR(100) NULL,
  MiddleName VARCHAR(100) NULL,
  LastName VARCHAR(100) NULL,
  Email VARCHAR(200) NULL,
  Email1 VARCHAR(200) NULL,
  Password VARCHAR(500) NULL,
  Gender VARCHAR(20) NULL,
  DOB DATETIME NULL,
  Phone VARCHAR(50) NULL,
  CountyCode VARCHAR(10) NULL,
  HomePhone VARCHAR(50) NULL,
  HomePhoneCountryCode VARCHAR(10) NULL,
  MailingAddress VARCHAR(500) NULL,
  PermanentAddress VARCHAR(500) NULL,
  CityName VARCHAR(100) NULL,
  StateName VARCHAR(100) NULL,
  CountryName VARCHAR(100) NULL,
  ZipCode VARCHAR(20) NULL,
  SSN VARCHAR(50) NULL,
  AadharNumber VARCHAR(50) NULL,
  PANNumber VARCHAR(50) NULL,
  PassportNo VARCHAR(50) NULL,
  CountryIssued VARCHAR(100) NULL,
  DateofIssue DATETIME NULL,
  DateofExpiry DATETIME NULL,
  EmergencyName VARCHAR(200) NULL,
  EmergencyRelation VARCHAR(100) NULL,
  EmergencyCountyCode VARCHAR(10) NULL,
  EmergencyPhone VARCHAR(50) NULL,
  EmergencyName1 VARCHAR(200) NULL,
  EmergencyRelation1 VARCHAR(100) NULL,
  EmergencyCountyCode1 VARCHAR(10) NULL,
  EmergencyPhone1 VARCHAR(50) NULL,
  HireDate DATETIME NULL,
  StartDate DATETIME NULL,
  PayFrequency VARCHAR(50) NULL,
  MonthlySalary DECIMAL(18,2) NULL,
  AnnualSalary DECIMAL(18,2) NULL,
  BonusPerPlacement VARCHAR(100) NULL,
  ProfileImage VARCHAR(256) NULL,
  IsApproved TINYINT(1) NOT NULL DEFAULT 0,
  IsLockedOut TINYINT(1) NOT NULL DEFAULT 0,
  FailedPasswordAttemptCount INT NOT NULL DEFAULT 0,
  LastPasswordChangedDate DATETIME NULL,
  LastLoginDate DATETIME NULL,
  IsActivated TINYINT(1) NOT NULL DEFAULT 0,
  DateActivated DATETIME NULL,
  RegistrationGUID VARCHAR(40) NULL,
  CreatedBy VARCHAR(100) NULL,
  CreatedDate DATETIME NOT NULL,
  UpdatedBy VARCHAR(100) NULL,
  UpdatedDate DATETIME NOT NULL,
  PRIMARY KEY (UserId),
  UNIQUE KEY UX_Users_Email (Email),
  KEY IX_Users_FirstName (FirstName),
  KEY IX_Users_RegistrationGUID (RegistrationGUID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS Roles;
CREATE TABLE Roles (
  RoleId BIGINT NOT NULL AUTO_INCREMENT,
  RoleName VARCHAR(100) NOT NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1,
  OrderNo INT NOT NULL DEFAULT 0,
  UpdatedBy VARCHAR(100) NULL,
  UpdatedTime DATETIME NOT NULL,
  PRIMARY KEY (RoleId),
  UNIQUE KEY UX_Roles_RoleName (RoleName)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A user's roles are the rows with MenuId NULL; a row with a MenuId holds the user's rights on
-- that menu (GetRoleDetialsById falls back to the general role row).
DROP TABLE IF EXISTS UserRoles;
CREATE TABLE UserRoles (
  UserRoleId BIGINT NOT NULL AUTO_INCREMENT,
  UserId BIGINT NOT NULL,
  RoleId BIGINT NOT NULL,
  MenuId BIGINT NULL,
  IsAdd TINYINT(1) NOT NULL DEFAULT 0,
  IsEdit TINYINT(1) NOT NULL DEFAULT 0,
  IsView TINYINT(1) NOT NULL DEFAULT 0,
  IsDelete TINYINT(1) NOT NULL DEFAULT 0,
  IsExport TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (UserRoleId),
  KEY IX_UserRoles_UserId (UserId),
  KEY IX_UserRoles_RoleId (RoleId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS UserEducations;
CREATE TABLE UserEducations (
  UserEducationId BIGINT NOT NULL AUTO_INCREMENT,
  UserId BIGINT NOT NULL,
  Qualification VARCHAR(200) NULL,
  CollegeName VARCHAR(200) NULL,
  Address VARCHAR(500) NULL,
  Percentage VARCHAR(20) NULL,
  BackLogs INT NULL,
  InsertedBy VARCHAR(100) NULL,
  InsertedDate DATETIME NULL,
  UpdatedBy VARCHAR(100) NULL,
  UpdatedDate DATETIME NULL,
  PRIMARY KEY (UserEducationId),
  KEY IX_UserEducations_UserId (UserId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS UserEmploymentHistory;
CREATE TABLE UserEmploymentHistory (
  UserEmpHistoryId BIGINT NOT NULL AUTO_INCREMENT,
  UserId BIGINT NOT NULL,
  Type VARCHAR(50) NULL,
  Name VARCHAR(200) NULL,
  EAddress VARCHAR(500) NULL,
  CountryCode VARCHAR(10) NULL,
  Phone VARCHAR(50) NULL,
  JobTitle VARCHAR(200) NULL,
  FromDate DATETIME NULL,
  ToDate DATETIME NULL,
  StartSalary VARCHAR(50) NULL,
  EndSalary VARCHAR(50) NULL,
  SupervisorName VARCHAR(200) NULL,
  SupervisorCountryCode VARCHAR(10) NULL,
  SupervisorPhone VARCHAR(50) NULL,
  ReasonForLeaving VARCHAR(500) NULL,
  InsertedBy VARCHAR(100) NULL,
  InsertedDate DATETIME NULL,
  UpdatedBy VARCHAR(100) NULL,
  UpdatedDate DATETIME NULL,
  PRIMARY KEY (UserEmpHistoryId),
  KEY IX_UserEmploymentHistory_UserId (UserId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS LogReport;
CREATE TABLE LogReport (
  LogId BIGINT NOT NULL AUTO_INCREMENT,
  LogTitle VARCHAR(200) NULL,
  LogDescription TEXT NULL,
  XMLLogCounts MEDIUMTEXT NULL,
  CreatedDate DATETIME NOT NULL,
  PRIMARY KEY (LogId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------------------------------------
-- Helpers (called by the procedures below only)
-- ---------------------------------------------------------------------------------------------

-- Text of an XML element as ExtractValue gives it, with the five XML entities decoded; '' -> NULL.
DROP FUNCTION IF EXISTS UsersXmlText;
DELIMITER //
CREATE FUNCTION UsersXmlText(p_Text TEXT CHARSET utf8mb4) RETURNS TEXT CHARSET utf8mb4 DETERMINISTIC
BEGIN
  IF p_Text IS NULL OR p_Text = '' THEN
    RETURN NULL;
  END IF;
  RETURN REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(p_Text, '&lt;', '<'), '&gt;', '>'), '&quot;', '"'), '&apos;', ''''), '&amp;', '&');
END //
DELIMITER ;

-- An xs:dateTime text ("2020-05-01T00:00:00", as XmlSerializer writes it) as DATETIME; empty or
-- DateTime.MinValue (year 1) -> NULL.
DROP FUNCTION IF EXISTS UsersXmlDate;
DELIMITER //
CREATE FUNCTION UsersXmlDate(p_Text VARCHAR(50) CHARSET utf8mb4) RETURNS DATETIME DETERMINISTIC
BEGIN
  DECLARE v_date DATETIME DEFAULT NULL;
  IF p_Text IS NULL OR p_Text = '' THEN
    RETURN NULL;
  END IF;
  SET v_date = STR_TO_DATE(LEFT(REPLACE(p_Text, 'T', ' '), 19), '%Y-%m-%d %H:%i:%s');
  IF v_date IS NULL OR YEAR(v_date) < 1900 THEN
    RETURN NULL;
  END IF;
  RETURN v_date;
END //
DELIMITER ;

-- Makes the user's general role rows (MenuId NULL) those of the comma-separated role ids; rows
-- of roles kept are left as they are (their rights stay). NULL or '' leaves the roles alone.
DROP PROCEDURE IF EXISTS UsersSaveRoles;
DELIMITER //
CREATE PROCEDURE UsersSaveRoles(IN p_UserId BIGINT, IN p_RoleIds VARCHAR(1000) CHARSET utf8mb4)
BEGIN
  DECLARE v_ids VARCHAR(1000) CHARSET utf8mb4 DEFAULT REPLACE(IFNULL(p_RoleIds, ''), ' ', '');
  IF v_ids <> '' THEN
    DELETE ur FROM UserRoles ur
     WHERE ur.UserId = p_UserId AND ur.MenuId IS NULL AND FIND_IN_SET(ur.RoleId, v_ids) = 0;
    INSERT INTO UserRoles (UserId, RoleId, MenuId, IsAdd, IsEdit, IsView, IsDelete, IsExport)
    SELECT p_UserId, r.RoleId, NULL,
           r.RoleName = 'SuperAdmin', r.RoleName = 'SuperAdmin', 1, r.RoleName = 'SuperAdmin', r.RoleName = 'SuperAdmin'
      FROM Roles r
     WHERE FIND_IN_SET(r.RoleId, v_ids) > 0
       AND NOT EXISTS (SELECT 1 FROM UserRoles x WHERE x.UserId = p_UserId AND x.RoleId = r.RoleId AND x.MenuId IS NULL);
  END IF;
END //
DELIMITER ;

-- Replaces the user's education rows with those of the XML of a List<UserEducations>
-- (XmlSerializer form: <ArrayOfUserEducations><UserEducations><CollegeName>..). NULL leaves them.
DROP PROCEDURE IF EXISTS UsersSaveEducations;
DELIMITER //
CREATE PROCEDURE UsersSaveEducations(IN p_UserId BIGINT, IN p_Xml MEDIUMTEXT CHARSET utf8mb4, IN p_By VARCHAR(100) CHARSET utf8mb4)
BEGIN
  DECLARE v_n INT DEFAULT 0;
  DECLARE v_i INT DEFAULT 1;
  IF p_Xml IS NOT NULL THEN
    DELETE e FROM UserEducations e WHERE e.UserId = p_UserId;
    SET v_n = IFNULL(CAST(ExtractValue(p_Xml, 'count(//UserEducations)') AS UNSIGNED), 0);
    WHILE v_i <= v_n DO
      INSERT INTO UserEducations (UserId, Qualification, CollegeName, Address, Percentage, BackLogs,
                                  InsertedBy, InsertedDate, UpdatedBy, UpdatedDate)
      VALUES (p_UserId,
              UsersXmlText(ExtractValue(p_Xml, '//UserEducations[$v_i]/Qualification')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEducations[$v_i]/CollegeName')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEducations[$v_i]/Address')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEducations[$v_i]/Percentage')),
              CAST(NULLIF(ExtractValue(p_Xml, '//UserEducations[$v_i]/BackLogs'), '') AS SIGNED),
              p_By, UTC_TIMESTAMP(), p_By, UTC_TIMESTAMP());
      SET v_i = v_i + 1;
    END WHILE;
  END IF;
END //
DELIMITER ;

-- Same for the XML of a List<UserEmploymentHistory>.
DROP PROCEDURE IF EXISTS UsersSaveExperiences;
DELIMITER //
CREATE PROCEDURE UsersSaveExperiences(IN p_UserId BIGINT, IN p_Xml MEDIUMTEXT CHARSET utf8mb4, IN p_By VARCHAR(100) CHARSET utf8mb4)
BEGIN
  DECLARE v_n INT DEFAULT 0;
  DECLARE v_i INT DEFAULT 1;
  IF p_Xml IS NOT NULL THEN
    DELETE h FROM UserEmploymentHistory h WHERE h.UserId = p_UserId;
    SET v_n = IFNULL(CAST(ExtractValue(p_Xml, 'count(//UserEmploymentHistory)') AS UNSIGNED), 0);
    WHILE v_i <= v_n DO
      INSERT INTO UserEmploymentHistory (UserId, Type, Name, EAddress, CountryCode, Phone, JobTitle,
                                         FromDate, ToDate, StartSalary, EndSalary, SupervisorName,
                                         SupervisorCountryCode, SupervisorPhone, ReasonForLeaving,
                                         InsertedBy, InsertedDate, UpdatedBy, UpdatedDate)
      VALUES (p_UserId,
              UsersXmlText(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/Type')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/Name')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/EAddress')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/CountryCode')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/Phone')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/JobTitle')),
              UsersXmlDate(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/FromDate')),
              UsersXmlDate(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/ToDate')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/StartSalary')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/EndSalary')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/SupervisorName')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/SupervisorCountryCode')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/SupervisorPhone')),
              UsersXmlText(ExtractValue(p_Xml, '//UserEmploymentHistory[$v_i]/ReasonForLeaving')),
              p_By, UTC_TIMESTAMP(), p_By, UTC_TIMESTAMP());
      SET v_i = v_i + 1;
    END WHILE;
  END IF;
END //
DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- DAL.Users
-- ---------------------------------------------------------------------------------------------

-- Insert (UserId NULL -> QStatus 1, UserId = new id) or update (QStatus 2; 0 when not found);
-- 3 when another user has the e-mail. Password NULL keeps the stored one on update.
DROP PROCEDURE IF EXISTS UsersInsert;
DELIMITER //
CREATE PROCEDURE UsersInsert(
  OUT QStatus BIGINT, INOUT UserId BIGINT,
  IN UserNumber VARCHAR(50) CHARSET utf8mb4, IN FirstName VARCHAR(100) CHARSET utf8mb4,
  IN MiddleName VARCHAR(100) CHARSET utf8mb4, IN LastName VARCHAR(100) CHARSET utf8mb4,
  IN Email VARCHAR(200) CHARSET utf8mb4, IN Email1 VARCHAR(200) CHARSET utf8mb4,
  IN Password VARCHAR(500) CHARSET utf8mb4, IN Gender VARCHAR(20) CHARSET utf8mb4, IN DOB DATETIME,
  IN Phone VARCHAR(50) CHARSET utf8mb4, IN CountyCode VARCHAR(10) CHARSET utf8mb4,
  IN HomePhone VARCHAR(50) CHARSET utf8mb4, IN HomePhoneCountryCode VARCHAR(10) CHARSET utf8mb4,
  IN MailingAddress VARCHAR(500) CHARSET utf8mb4, IN PermanentAddress VARCHAR(500) CHARSET utf8mb4,
  IN CityName VARCHAR(100) CHARSET utf8mb4, IN StateName VARCHAR(100) CHARSET utf8mb4,
  IN CountryName VARCHAR(100) CHARSET utf8mb4, IN ZipCode VARCHAR(20) CHARSET utf8mb4,
  IN SSN VARCHAR(50) CHARSET utf8mb4, IN AadharNumber VARCHAR(50) CHARSET utf8mb4,
  IN PANNumber VARCHAR(50) CHARSET utf8mb4, IN PassportNo VARCHAR(50) CHARSET utf8mb4,
  IN CountryIssued VARCHAR(100) CHARSET utf8mb4, IN DateofIssue DATETIME, IN DateofExpiry DATETIME,
  IN EmergencyName VARCHAR(200) CHARSET utf8mb4, IN EmergencyRelation VARCHAR(100) CHARSET utf8mb4,
  IN EmergencyCountyCode VARCHAR(10) CHARSET utf8mb4, IN EmergencyPhone VARCHAR(50) CHARSET utf8mb4,
  IN EmergencyName1 VARCHAR(200) CHARSET utf8mb4, IN EmergencyRelation1 VARCHAR(100) CHARSET utf8mb4,
  IN EmergencyCountyCode1 VARCHAR(10) CHARSET utf8mb4, IN EmergencyPhone1 VARCHAR(50) CHARSET utf8mb4,
  IN HireDate DATETIME, IN StartDate DATETIME, IN PayFrequency VARCHAR(50) CHARSET utf8mb4,
  IN MonthlySalary DECIMAL(18,2), IN AnnualSalary DECIMAL(18,2),
  IN BonusPerPlacement VARCHAR(100) CHARSET utf8mb4, IN RoleIds VARCHAR(1000) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(100) CHARSET utf8mb4,
  IN IsApproved TINYINT(1), IN IsLockedOut TINYINT(1), IN IsActivated TINYINT(1),
  IN RegistrationGUID VARCHAR(40) CHARSET utf8mb4, IN CreatedBy VARCHAR(100) CHARSET utf8mb4,
  IN Qualifications MEDIUMTEXT CHARSET utf8mb4, IN Experiences MEDIUMTEXT CHARSET utf8mb4)
BEGIN
  SET QStatus = 0;
  IF Email IS NOT NULL AND EXISTS (SELECT 1 FROM Users u WHERE u.Email = Email AND (UserId IS NULL OR u.UserId <> UserId)) THEN
    SET QStatus = 3;
  ELSEIF UserId IS NULL THEN
    INSERT INTO Users (UserNumber, FirstName, MiddleName, LastName, Email, Email1, Password, Gender, DOB,
      Phone, CountyCode, HomePhone, HomePhoneCountryCode, MailingAddress, PermanentAddress, CityName,
      StateName, CountryName, ZipCode, SSN, AadharNumber, PANNumber, PassportNo, CountryIssued,
      DateofIssue, DateofExpiry, EmergencyName, EmergencyRelation, EmergencyCountyCode, EmergencyPhone,
      EmergencyName1, EmergencyRelation1, EmergencyCountyCode1, EmergencyPhone1, HireDate, StartDate,
      PayFrequency, MonthlySalary, AnnualSalary, BonusPerPlacement, IsApproved, IsLockedOut,
      FailedPasswordAttemptCount, LastPasswordChangedDate, IsActivated, DateActivated, RegistrationGUID,
      CreatedBy, CreatedDate, UpdatedBy, UpdatedDate)
    VALUES (UserNumber, FirstName, MiddleName, LastName, Email, Email1, Password, Gender, DOB,
      Phone, CountyCode, HomePhone, HomePhoneCountryCode, MailingAddress, PermanentAddress, CityName,
      StateName, CountryName, ZipCode, SSN, AadharNumber, PANNumber, PassportNo, CountryIssued,
      DateofIssue, DateofExpiry, EmergencyName, EmergencyRelation, EmergencyCountyCode, EmergencyPhone,
      EmergencyName1, EmergencyRelation1, EmergencyCountyCode1, EmergencyPhone1, HireDate, StartDate,
      PayFrequency, MonthlySalary, AnnualSalary, BonusPerPlacement, IFNULL(IsApproved, 0), IFNULL(IsLockedOut, 0),
      0, IF(Password IS NULL, NULL, UTC_TIMESTAMP()), IFNULL(IsActivated, 0),
      IF(IFNULL(IsActivated, 0) = 1, UTC_TIMESTAMP(), NULL), RegistrationGUID,
      IFNULL(CreatedBy, UpdatedBy), UTC_TIMESTAMP(), UpdatedBy, UTC_TIMESTAMP());
    SET UserId = LAST_INSERT_ID();
    CALL UsersSaveRoles(UserId, RoleIds);
    CALL UsersSaveEducations(UserId, Qualifications, UpdatedBy);
    CALL UsersSaveExperiences(UserId, Experiences, UpdatedBy);
    SET QStatus = 1;
  ELSEIF EXISTS (SELECT 1 FROM Users u WHERE u.UserId = UserId) THEN
    UPDATE Users t SET
      t.UserNumber = UserNumber, t.FirstName = FirstName, t.MiddleName = MiddleName, t.LastName = LastName,
      t.Email = Email, t.Email1 = Email1,
      t.LastPasswordChangedDate = IF(Password IS NULL OR Password = t.Password, t.LastPasswordChangedDate, UTC_TIMESTAMP()),
      t.Password = IFNULL(Password, t.Password),
      t.Gender = Gender, t.DOB = DOB, t.Phone = Phone, t.CountyCode = CountyCode, t.HomePhone = HomePhone,
      t.HomePhoneCountryCode = HomePhoneCountryCode, t.MailingAddress = MailingAddress,
      t.PermanentAddress = PermanentAddress, t.CityName = CityName, t.StateName = StateName,
      t.CountryName = CountryName, t.ZipCode = ZipCode, t.SSN = SSN, t.AadharNumber = AadharNumber,
      t.PANNumber = PANNumber, t.PassportNo = PassportNo, t.CountryIssued = CountryIssued,
      t.DateofIssue = DateofIssue, t.DateofExpiry = DateofExpiry, t.EmergencyName = EmergencyName,
      t.EmergencyRelation = EmergencyRelation, t.EmergencyCountyCode = EmergencyCountyCode,
      t.EmergencyPhone = EmergencyPhone, t.EmergencyName1 = EmergencyName1,
      t.EmergencyRelation1 = EmergencyRelation1, t.EmergencyCountyCode1 = EmergencyCountyCode1,
      t.EmergencyPhone1 = EmergencyPhone1, t.HireDate = HireDate, t.StartDate = StartDate,
      t.PayFrequency = PayFrequency, t.MonthlySalary = MonthlySalary, t.AnnualSalary = AnnualSalary,
      t.BonusPerPlacement = BonusPerPlacement,
      t.IsApproved = IFNULL(IsApproved, t.IsApproved), t.IsLockedOut = IFNULL(IsLockedOut, t.IsLockedOut),
      t.DateActivated = IF(IFNULL(IsActivated, 0) = 1 AND t.IsActivated = 0, UTC_TIMESTAMP(), t.DateActivated),
      t.IsActivated = IFNULL(IsActivated, t.IsActivated),
      t.RegistrationGUID = IFNULL(RegistrationGUID, t.RegistrationGUID),
      t.UpdatedBy = UpdatedBy, t.UpdatedDate = UTC_TIMESTAMP()
     WHERE t.UserId = UserId;
    CALL UsersSaveRoles(UserId, RoleIds);
    CALL UsersSaveEducations(UserId, Qualifications, UpdatedBy);
    CALL UsersSaveExperiences(UserId, Experiences, UpdatedBy);
    SET QStatus = 2;
  END IF;
END //
DELIMITER ;

-- The profile save of DAL.Users.InsertUserProfile_BKP: UsersInsert without educations/history.
DROP PROCEDURE IF EXISTS UsersInsertProfile;
DELIMITER //
CREATE PROCEDURE UsersInsertProfile(
  OUT QStatus BIGINT, IN UserId BIGINT,
  IN UserNumber VARCHAR(50) CHARSET utf8mb4, IN FirstName VARCHAR(100) CHARSET utf8mb4,
  IN MiddleName VARCHAR(100) CHARSET utf8mb4, IN LastName VARCHAR(100) CHARSET utf8mb4,
  IN Email VARCHAR(200) CHARSET utf8mb4, IN Email1 VARCHAR(200) CHARSET utf8mb4,
  IN Password VARCHAR(500) CHARSET utf8mb4, IN Gender VARCHAR(20) CHARSET utf8mb4, IN DOB DATETIME,
  IN Phone VARCHAR(50) CHARSET utf8mb4, IN CountyCode VARCHAR(10) CHARSET utf8mb4,
  IN HomePhone VARCHAR(50) CHARSET utf8mb4, IN HomePhoneCountryCode VARCHAR(10) CHARSET utf8mb4,
  IN MailingAddress VARCHAR(500) CHARSET utf8mb4, IN PermanentAddress VARCHAR(500) CHARSET utf8mb4,
  IN CityName VARCHAR(100) CHARSET utf8mb4, IN StateName VARCHAR(100) CHARSET utf8mb4,
  IN CountryName VARCHAR(100) CHARSET utf8mb4, IN ZipCode VARCHAR(20) CHARSET utf8mb4,
  IN SSN VARCHAR(50) CHARSET utf8mb4, IN AadharNumber VARCHAR(50) CHARSET utf8mb4,
  IN PANNumber VARCHAR(50) CHARSET utf8mb4, IN PassportNo VARCHAR(50) CHARSET utf8mb4,
  IN CountryIssued VARCHAR(100) CHARSET utf8mb4, IN DateofIssue DATETIME, IN DateofExpiry DATETIME,
  IN EmergencyName VARCHAR(200) CHARSET utf8mb4, IN EmergencyRelation VARCHAR(100) CHARSET utf8mb4,
  IN EmergencyCountyCode VARCHAR(10) CHARSET utf8mb4, IN EmergencyPhone VARCHAR(50) CHARSET utf8mb4,
  IN EmergencyName1 VARCHAR(200) CHARSET utf8mb4, IN EmergencyRelation1 VARCHAR(100) CHARSET utf8mb4,
  IN EmergencyCountyCode1 VARCHAR(10) CHARSET utf8mb4, IN EmergencyPhone1 VARCHAR(50) CHARSET utf8mb4,
  IN HireDate DATETIME, IN StartDate DATETIME, IN PayFrequency VARCHAR(50) CHARSET utf8mb4,
  IN MonthlySalary DECIMAL(18,2), IN AnnualSalary DECIMAL(18,2),
  IN BonusPerPlacement VARCHAR(100) CHARSET utf8mb4, IN RoleIds VARCHAR(1000) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(100) CHARSET utf8mb4,
  IN IsApproved TINYINT(1), IN IsLockedOut TINYINT(1), IN IsActivated TINYINT(1),
  IN RegistrationGUID VARCHAR(40) CHARSET utf8mb4, IN CreatedBy VARCHAR(100) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT DEFAULT UserId;
  CALL UsersInsert(QStatus, v_id, UserNumber, FirstName, MiddleName, LastName, Email, Email1, Password,
    Gender, DOB, Phone, CountyCode, HomePhone, HomePhoneCountryCode, MailingAddress, PermanentAddress,
    CityName, StateName, CountryName, ZipCode, SSN, AadharNumber, PANNumber, PassportNo, CountryIssued,
    DateofIssue, DateofExpiry, EmergencyName, EmergencyRelation, EmergencyCountyCode, EmergencyPhone,
    EmergencyName1, EmergencyRelation1, EmergencyCountyCode1, EmergencyPhone1, HireDate, StartDate,
    PayFrequency, MonthlySalary, AnnualSalary, BonusPerPlacement, RoleIds, UpdatedBy,
    IsApproved, IsLockedOut, IsActivated, RegistrationGUID, CreatedBy, NULL, NULL);
END //
DELIMITER ;

-- Profile update of an existing user: QStatus 1 (0 when not found, 3 when the e-mail is another
-- user's). Password NULL keeps the stored one; RoleIds NULL/'' keeps the roles; flags untouched.
DROP PROCEDURE IF EXISTS UsersUpdate;
DELIMITER //
CREATE PROCEDURE UsersUpdate(
  OUT QStatus BIGINT, IN UserId BIGINT,
  IN UserNumber VARCHAR(50) CHARSET utf8mb4, IN FirstName VARCHAR(100) CHARSET utf8mb4,
  IN MiddleName VARCHAR(100) CHARSET utf8mb4, IN LastName VARCHAR(100) CHARSET utf8mb4,
  IN Email VARCHAR(200) CHARSET utf8mb4, IN Email1 VARCHAR(200) CHARSET utf8mb4,
  IN Password VARCHAR(500) CHARSET utf8mb4, IN Gender VARCHAR(20) CHARSET utf8mb4, IN DOB DATETIME,
  IN Phone VARCHAR(50) CHARSET utf8mb4, IN CountyCode VARCHAR(10) CHARSET utf8mb4,
  IN HomePhone VARCHAR(50) CHARSET utf8mb4, IN HomePhoneCountryCode VARCHAR(10) CHARSET utf8mb4,
  IN MailingAddress VARCHAR(500) CHARSET utf8mb4, IN PermanentAddress VARCHAR(500) CHARSET utf8mb4,
  IN CityName VARCHAR(100) CHARSET utf8mb4, IN StateName VARCHAR(100) CHARSET utf8mb4,
  IN CountryName VARCHAR(100) CHARSET utf8mb4, IN ZipCode VARCHAR(20) CHARSET utf8mb4,
  IN SSN VARCHAR(50) CHARSET utf8mb4, IN AadharNumber VARCHAR(50) CHARSET utf8mb4,
  IN PANNumber VARCHAR(50) CHARSET utf8mb4, IN PassportNo VARCHAR(50) CHARSET utf8mb4,
  IN CountryIssued VARCHAR(100) CHARSET utf8mb4, IN DateofIssue DATETIME, IN DateofExpiry DATETIME,
  IN EmergencyName VARCHAR(200) CHARSET utf8mb4, IN EmergencyRelation VARCHAR(100) CHARSET utf8mb4,
  IN EmergencyCountyCode VARCHAR(10) CHARSET utf8mb4, IN EmergencyPhone VARCHAR(50) CHARSET utf8mb4,
  IN EmergencyName1 VARCHAR(200) CHARSET utf8mb4, IN EmergencyRelation1 VARCHAR(100) CHARSET utf8mb4,
  IN EmergencyCountyCode1 VARCHAR(10) CHARSET utf8mb4, IN EmergencyPhone1 VARCHAR(50) CHARSET utf8mb4,
  IN HireDate DATETIME, IN StartDate DATETIME, IN PayFrequency VARCHAR(50) CHARSET utf8mb4,
  IN MonthlySalary DECIMAL(18,2), IN AnnualSalary DECIMAL(18,2),
  IN BonusPerPlacement VARCHAR(100) CHARSET utf8mb4, IN RoleIds VARCHAR(1000) CHARSET utf8mb4,
  IN UpdatedBy VARCHAR(100) CHARSET utf8mb4)
BEGIN
  SET QStatus = 0;
  IF NOT EXISTS (SELECT 1 FROM Users u WHERE u.UserId = UserId) THEN
    SET QStatus = 0;
  ELSEIF Email IS NOT NULL AND EXISTS (SELECT 1 FROM Users u WHERE u.Email = Email AND u.UserId <> UserId) THEN
    SET QStatus = 3;
  ELSE
    UPDATE Users t SET
      t.UserNumber = UserNumber, t.FirstName = FirstName, t.MiddleName = MiddleName, t.LastName = LastName,
      t.Email = Email, t.Email1 = Email1,
      t.LastPasswordChangedDate = IF(Password IS NULL OR Password = t.Password, t.LastPasswordChangedDate, UTC_TIMESTAMP()),
      t.Password = IFNULL(Password, t.Password),
      t.Gender = Gender, t.DOB = DOB, t.Phone = Phone, t.CountyCode = CountyCode, t.HomePhone = HomePhone,
      t.HomePhoneCountryCode = HomePhoneCountryCode, t.MailingAddress = MailingAddress,
      t.PermanentAddress = PermanentAddress, t.CityName = CityName, t.StateName = StateName,
      t.CountryName = CountryName, t.ZipCode = ZipCode, t.SSN = SSN, t.AadharNumber = AadharNumber,
      t.PANNumber = PANNumber, t.PassportNo = PassportNo, t.CountryIssued = CountryIssued,
      t.DateofIssue = DateofIssue, t.DateofExpiry = DateofExpiry, t.EmergencyName = EmergencyName,
      t.EmergencyRelation = EmergencyRelation, t.EmergencyCountyCode = EmergencyCountyCode,
      t.EmergencyPhone = EmergencyPhone, t.EmergencyName1 = EmergencyName1,
      t.EmergencyRelation1 = EmergencyRelation1, t.EmergencyCountyCode1 = EmergencyCountyCode1,
      t.EmergencyPhone1 = EmergencyPhone1, t.HireDate = HireDate, t.StartDate = StartDate,
      t.PayFrequency = PayFrequency, t.MonthlySalary = MonthlySalary, t.AnnualSalary = AnnualSalary,
      t.BonusPerPlacement = BonusPerPlacement, t.UpdatedBy = UpdatedBy, t.UpdatedDate = UTC_TIMESTAMP()
     WHERE t.UserId = UserId;
    CALL UsersSaveRoles(UserId, RoleIds);
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS UsersUpdateAccess;
DELIMITER //
CREATE PROCEDURE UsersUpdateAccess(OUT QStatus BIGINT, IN UserRoleId BIGINT, IN RoleId BIGINT,
  IN IsAdd TINYINT(1), IN IsEdit TINYINT(1), IN IsView TINYINT(1), IN IsDelete TINYINT(1), IN IsExport TINYINT(1))
BEGIN
  SET QStatus = 0;
  IF EXISTS (SELECT 1 FROM UserRoles ur WHERE ur.UserRoleId = UserRoleId) THEN
    UPDATE UserRoles ur SET
      ur.RoleId = IFNULL(RoleId, ur.RoleId),
      ur.IsAdd = IFNULL(IsAdd, 0), ur.IsEdit = IFNULL(IsEdit, 0), ur.IsView = IFNULL(IsView, 0),
      ur.IsDelete = IFNULL(IsDelete, 0), ur.IsExport = IFNULL(IsExport, 0)
     WHERE ur.UserRoleId = UserRoleId;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS UsersDelete;
DELIMITER //
CREATE PROCEDURE UsersDelete(IN UserId BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = 0;
  IF EXISTS (SELECT 1 FROM Users u WHERE u.UserId = UserId) THEN
    DELETE ur FROM UserRoles ur WHERE ur.UserId = UserId;
    DELETE e FROM UserEducations e WHERE e.UserId = UserId;
    DELETE h FROM UserEmploymentHistory h WHERE h.UserId = UserId;
    DELETE t FROM Users t WHERE t.UserId = UserId;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- Deletes every user that holds no SuperAdmin role (with their rows); QStatus = users deleted.
DROP PROCEDURE IF EXISTS UsersDeleteAll;
DELIMITER //
CREATE PROCEDURE UsersDeleteAll(OUT QStatus BIGINT)
BEGIN
  DELETE t FROM Users t
   WHERE NOT EXISTS (SELECT 1 FROM UserRoles ur JOIN Roles r ON r.RoleId = ur.RoleId
                      WHERE ur.UserId = t.UserId AND r.RoleName = 'SuperAdmin');
  SET QStatus = ROW_COUNT();
  DELETE ur FROM UserRoles ur WHERE NOT EXISTS (SELECT 1 FROM Users u WHERE u.UserId = ur.UserId);
  DELETE e FROM UserEducations e WHERE NOT EXISTS (SELECT 1 FROM Users u WHERE u.UserId = e.UserId);
  DELETE h FROM UserEmploymentHistory h WHERE NOT EXISTS (SELECT 1 FROM Users u WHERE u.UserId = h.UserId);
END //
DELIMITER ;

-- Toggles IsApproved (the flag the sign-in checks).
DROP PROCEDURE IF EXISTS UsersUpdateStatus;
DELIMITER //
CREATE PROCEDURE UsersUpdateStatus(IN UserId BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = 0;
  IF EXISTS (SELECT 1 FROM Users u WHERE u.UserId = UserId) THEN
    UPDATE Users t SET t.IsApproved = 1 - t.IsApproved, t.UpdatedDate = UTC_TIMESTAMP() WHERE t.UserId = UserId;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS UsersUnlock;
DELIMITER //
CREATE PROCEDURE UsersUnlock(IN UserId BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = 0;
  IF EXISTS (SELECT 1 FROM Users u WHERE u.UserId = UserId) THEN
    UPDATE Users t SET t.IsLockedOut = 0, t.FailedPasswordAttemptCount = 0, t.UpdatedDate = UTC_TIMESTAMP()
     WHERE t.UserId = UserId;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS UsersChangePassword;
DELIMITER //
CREATE PROCEDURE UsersChangePassword(IN UserId BIGINT, IN Password VARCHAR(500) CHARSET utf8mb4, OUT QStatus BIGINT)
BEGIN
  SET QStatus = 0;
  IF Password IS NOT NULL AND Password <> '' AND EXISTS (SELECT 1 FROM Users u WHERE u.UserId = UserId) THEN
    UPDATE Users t SET t.Password = Password, t.LastPasswordChangedDate = UTC_TIMESTAMP(),
                       t.FailedPasswordAttemptCount = 0, t.UpdatedDate = UTC_TIMESTAMP()
     WHERE t.UserId = UserId;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS UsersGetPassword;
DELIMITER //
CREATE PROCEDURE UsersGetPassword(IN UserId BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM Users u WHERE u.UserId = UserId), 1, 0);
  SELECT t.UserId, t.Password FROM Users t WHERE t.UserId = UserId;
END //
DELIMITER ;

-- IsActivated 'true'/'1' activates (DateActivated stamped), anything else deactivates;
-- RegistrationGUID NULL clears the code.
DROP PROCEDURE IF EXISTS UsersUpdateRegistrationGUID;
DELIMITER //
CREATE PROCEDURE UsersUpdateRegistrationGUID(IN UserId BIGINT, IN IsActivated VARCHAR(10) CHARSET utf8mb4,
  IN RegistrationGUID VARCHAR(40) CHARSET utf8mb4, OUT QStatus BIGINT)
BEGIN
  DECLARE v_act TINYINT DEFAULT IF(LOWER(IFNULL(IsActivated, '')) IN ('true', '1'), 1, 0);
  SET QStatus = 0;
  IF EXISTS (SELECT 1 FROM Users u WHERE u.UserId = UserId) THEN
    UPDATE Users t SET
      t.DateActivated = IF(v_act = 1, UTC_TIMESTAMP(), t.DateActivated),
      t.IsActivated = v_act,
      t.RegistrationGUID = RegistrationGUID,
      t.UpdatedDate = UTC_TIMESTAMP()
     WHERE t.UserId = UserId;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- Type 'Remove'/'Delete' clears the image (ProfileImage -> ''); otherwise ProfileImage (".png" or
-- "name.png") becomes "<UserId>.png", stored and handed back.
DROP PROCEDURE IF EXISTS UsersUpdateProfileImage;
DELIMITER //
CREATE PROCEDURE UsersUpdateProfileImage(OUT QStatus BIGINT, IN UserId BIGINT, IN Type VARCHAR(50) CHARSET utf8mb4,
  INOUT ProfileImage VARCHAR(256) CHARSET utf8mb4)
BEGIN
  DECLARE v_ext VARCHAR(50) CHARSET utf8mb4 DEFAULT '';
  SET QStatus = 0;
  IF EXISTS (SELECT 1 FROM Users u WHERE u.UserId = UserId) THEN
    IF LOWER(IFNULL(Type, '')) IN ('remove', 'delete') THEN
      UPDATE Users t SET t.ProfileImage = NULL, t.UpdatedDate = UTC_TIMESTAMP() WHERE t.UserId = UserId;
      SET ProfileImage = '';
    ELSE
      IF IFNULL(ProfileImage, '') LIKE '%.%' THEN
        SET v_ext = CONCAT('.', SUBSTRING_INDEX(ProfileImage, '.', -1));
      END IF;
      SET ProfileImage = CONCAT(UserId, v_ext);
      UPDATE Users t SET t.ProfileImage = ProfileImage, t.UpdatedDate = UTC_TIMESTAMP() WHERE t.UserId = UserId;
    END IF;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS UsersGetRolesList;
DELIMITER //
CREATE PROCEDURE UsersGetRolesList(OUT Total INT)
BEGIN
  SELECT COUNT(*) INTO Total FROM Roles r WHERE r.IsActive = 1;
  SELECT r.RoleId, r.RoleName FROM Roles r WHERE r.IsActive = 1 ORDER BY r.OrderNo, r.RoleName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS UsersGetRolesListById;
DELIMITER //
CREATE PROCEDURE UsersGetRolesListById(IN UserId BIGINT, OUT Total INT)
BEGIN
  SELECT COUNT(DISTINCT ur.RoleId) INTO Total FROM UserRoles ur WHERE ur.UserId = UserId;
  SELECT r.RoleId, r.RoleName
    FROM Roles r
   WHERE EXISTS (SELECT 1 FROM UserRoles ur WHERE ur.UserId = UserId AND ur.RoleId = r.RoleId)
   ORDER BY r.OrderNo, r.RoleName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS UsersGetList;
DELIMITER //
CREATE PROCEDURE UsersGetList(OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM Users u), 1, 0);
  SELECT t.UserId, t.FirstName, t.LastName FROM Users t ORDER BY t.FirstName, t.LastName, t.UserId;
END //
DELIMITER ;

-- The user whose FirstName or Email equals UserName (the activation link carries FirstName).
DROP PROCEDURE IF EXISTS UsersGetByUserName;
DELIMITER //
CREATE PROCEDURE UsersGetByUserName(IN UserName VARCHAR(200) CHARSET utf8mb4, OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM Users u WHERE u.FirstName = UserName OR u.Email = UserName), 1, 0);
  SELECT t.UserId, t.FirstName, t.LastName, t.Email, t.IsApproved, t.IsLockedOut, t.FailedPasswordAttemptCount,
         t.LastPasswordChangedDate, t.LastLoginDate, t.IsActivated, t.DateActivated, t.RegistrationGUID,
         t.UpdatedBy, t.UpdatedDate, rl.RoleName, rl.RoleIds
    FROM Users t
    LEFT JOIN (SELECT ur.UserId,
                      GROUP_CONCAT(DISTINCT r.RoleName ORDER BY r.RoleId SEPARATOR ',') AS RoleName,
                      GROUP_CONCAT(DISTINCT r.RoleId ORDER BY r.RoleId SEPARATOR ',') AS RoleIds
                 FROM UserRoles ur JOIN Roles r ON r.RoleId = ur.RoleId
                GROUP BY ur.UserId) rl ON rl.UserId = t.UserId
   WHERE t.FirstName = UserName OR t.Email = UserName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS UsersGetByEmail;
DELIMITER //
CREATE PROCEDURE UsersGetByEmail(IN Email VARCHAR(200) CHARSET utf8mb4, OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM Users u WHERE u.Email = Email), 1, 0);
  SELECT t.UserId, t.FirstName, t.LastName, t.Email, t.IsApproved, t.IsLockedOut, t.FailedPasswordAttemptCount,
         t.LastPasswordChangedDate, t.LastLoginDate, t.IsActivated, t.DateActivated, t.RegistrationGUID,
         t.UpdatedBy, t.UpdatedDate, rl.RoleName, rl.RoleIds
    FROM Users t
    LEFT JOIN (SELECT ur.UserId,
                      GROUP_CONCAT(DISTINCT r.RoleName ORDER BY r.RoleId SEPARATOR ',') AS RoleName,
                      GROUP_CONCAT(DISTINCT r.RoleId ORDER BY r.RoleId SEPARATOR ',') AS RoleIds
                 FROM UserRoles ur JOIN Roles r ON r.RoleId = ur.RoleId
                GROUP BY ur.UserId) rl ON rl.UserId = t.UserId
   WHERE t.Email = Email;
END //
DELIMITER ;

-- UserId 0 = all users (else only that one); RoleIds comma-separated (NULL/'' = all);
-- IsActivated 1 = activated only, 2 = not activated only, else all. Status = 'Active' when
-- approved, else 'Inactive'. Candidatecount is 0 (no candidates here).
DROP PROCEDURE IF EXISTS UsersGetListByVariable;
DELIMITER //
CREATE PROCEDURE UsersGetListByVariable(IN UserId BIGINT, IN RoleIds VARCHAR(1000) CHARSET utf8mb4,
  IN IsActivated BIGINT, IN Search VARCHAR(200) CHARSET utf8mb4, IN Sort VARCHAR(100) CHARSET utf8mb4,
  IN PageNo INT, IN Items INT, OUT Total INT)
BEGIN
  DECLARE v_offset INT DEFAULT (GREATEST(IFNULL(PageNo, 1), 1) - 1) * IFNULL(Items, 0);
  DECLARE v_items INT DEFAULT GREATEST(IFNULL(Items, 0), 0);
  DECLARE v_roles VARCHAR(1000) CHARSET utf8mb4 DEFAULT REPLACE(IFNULL(RoleIds, ''), ' ', '');
  DECLARE v_search VARCHAR(200) CHARSET utf8mb4 DEFAULT IFNULL(Search, '');
  DECLARE v_userid BIGINT DEFAULT IFNULL(UserId, 0);
  DECLARE v_act BIGINT DEFAULT IFNULL(IsActivated, 0);

  SELECT COUNT(*) INTO Total
    FROM Users t
    LEFT JOIN (SELECT ur.UserId, GROUP_CONCAT(DISTINCT r.RoleName ORDER BY r.RoleId SEPARATOR ',') AS RoleName
                 FROM UserRoles ur JOIN Roles r ON r.RoleId = ur.RoleId GROUP BY ur.UserId) rl ON rl.UserId = t.UserId
   WHERE (v_userid = 0 OR t.UserId = v_userid)
     AND (v_roles = '' OR EXISTS (SELECT 1 FROM UserRoles x WHERE x.UserId = t.UserId AND FIND_IN_SET(x.RoleId, v_roles) > 0))
     AND (v_act NOT IN (1, 2) OR t.IsActivated = IF(v_act = 1, 1, 0))
     AND (v_search = '' OR t.FirstName LIKE CONCAT('%', v_search, '%') OR t.LastName LIKE CONCAT('%', v_search, '%')
          OR t.Email LIKE CONCAT('%', v_search, '%') OR t.Phone LIKE CONCAT('%', v_search, '%')
          OR t.UserNumber LIKE CONCAT('%', v_search, '%') OR rl.RoleName LIKE CONCAT('%', v_search, '%'));

  SELECT p.* FROM (
    SELECT ROW_NUMBER() OVER (ORDER BY
             CASE WHEN Sort = 'FirstName ASC' THEN t.FirstName END ASC,
             CASE WHEN Sort = 'FirstName DESC' THEN t.FirstName END DESC,
             CASE WHEN Sort = 'LastName ASC' THEN t.LastName END ASC,
             CASE WHEN Sort = 'LastName DESC' THEN t.LastName END DESC,
             CASE WHEN Sort = 'UserNumber ASC' THEN t.UserNumber END ASC,
             CASE WHEN Sort = 'UserNumber DESC' THEN t.UserNumber END DESC,
             CASE WHEN Sort = 'Email ASC' THEN t.Email END ASC,
             CASE WHEN Sort = 'Email DESC' THEN t.Email END DESC,
             CASE WHEN Sort = 'Phone ASC' THEN t.Phone END ASC,
             CASE WHEN Sort = 'Phone DESC' THEN t.Phone END DESC,
             CASE WHEN Sort = 'Gender ASC' THEN t.Gender END ASC,
             CASE WHEN Sort = 'Gender DESC' THEN t.Gender END DESC,
             CASE WHEN Sort = 'DOB ASC' THEN t.DOB END ASC,
             CASE WHEN Sort = 'DOB DESC' THEN t.DOB END DESC,
             CASE WHEN Sort = 'RoleName ASC' THEN rl.RoleName END ASC,
             CASE WHEN Sort = 'RoleName DESC' THEN rl.RoleName END DESC,
             CASE WHEN Sort = 'Status ASC' THEN t.IsApproved END ASC,
             CASE WHEN Sort = 'Status DESC' THEN t.IsApproved END DESC,
             CASE WHEN Sort = 'IsActivated ASC' THEN t.IsActivated END ASC,
             CASE WHEN Sort = 'IsActivated DESC' THEN t.IsActivated END DESC,
             CASE WHEN Sort = 'CreatedDate ASC' THEN t.CreatedDate END ASC,
             CASE WHEN Sort = 'CreatedDate DESC' THEN t.CreatedDate END DESC,
             CASE WHEN Sort = 'UpdatedDate ASC' THEN t.UpdatedDate END ASC,
             t.UpdatedDate DESC, t.UserId DESC) AS RId,
           t.UserId, 0 AS Candidatecount, t.FirstName, t.LastName, t.UserNumber, t.Password, t.Gender, t.DOB,
           t.Phone, t.Email, IF(t.IsApproved = 1, 'Active', 'Inactive') AS Status, t.IsApproved, t.IsLockedOut,
           t.IsActivated, t.CreatedDate, t.UpdatedDate, rl.RoleName
      FROM Users t
      LEFT JOIN (SELECT ur.UserId, GROUP_CONCAT(DISTINCT r.RoleName ORDER BY r.RoleId SEPARATOR ',') AS RoleName
                   FROM UserRoles ur JOIN Roles r ON r.RoleId = ur.RoleId GROUP BY ur.UserId) rl ON rl.UserId = t.UserId
     WHERE (v_userid = 0 OR t.UserId = v_userid)
       AND (v_roles = '' OR EXISTS (SELECT 1 FROM UserRoles x WHERE x.UserId = t.UserId AND FIND_IN_SET(x.RoleId, v_roles) > 0))
       AND (v_act NOT IN (1, 2) OR t.IsActivated = IF(v_act = 1, 1, 0))
       AND (v_search = '' OR t.FirstName LIKE CONCAT('%', v_search, '%') OR t.LastName LIKE CONCAT('%', v_search, '%')
            OR t.Email LIKE CONCAT('%', v_search, '%') OR t.Phone LIKE CONCAT('%', v_search, '%')
            OR t.UserNumber LIKE CONCAT('%', v_search, '%') OR rl.RoleName LIKE CONCAT('%', v_search, '%'))
  ) p
  ORDER BY p.RId
  LIMIT v_items OFFSET v_offset;
END //
DELIMITER ;

-- Three result sets: the user, its UserEducations rows, its UserEmploymentHistory rows.
DROP PROCEDURE IF EXISTS UsersGetById;
DELIMITER //
CREATE PROCEDURE UsersGetById(IN UserId BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM Users u WHERE u.UserId = UserId), 1, 0);
  SELECT t.UserId, t.UserNumber, t.FirstName, t.MiddleName, t.LastName, t.Gender, t.DOB, t.SSN, t.Phone,
         t.HomePhone, t.Email, t.Email1, t.AadharNumber, t.PANNumber, t.PassportNo, t.DateofIssue,
         t.DateofExpiry, t.CountryIssued, t.CountryName, t.StateName, t.CityName, t.ZipCode,
         t.PermanentAddress, t.MailingAddress, t.EmergencyName, t.EmergencyName1, t.EmergencyPhone,
         t.EmergencyPhone1, t.EmergencyCountyCode, t.EmergencyCountyCode1, t.EmergencyRelation,
         t.EmergencyRelation1, t.CountyCode, t.HomePhoneCountryCode, t.CreatedBy, t.CreatedDate,
         t.UpdatedBy, t.UpdatedDate, t.HireDate, t.StartDate, t.MonthlySalary, t.AnnualSalary,
         t.PayFrequency, t.BonusPerPlacement, t.ProfileImage, t.IsApproved, t.IsLockedOut, t.IsActivated,
         (SELECT GROUP_CONCAT(DISTINCT ur.RoleId ORDER BY ur.RoleId SEPARATOR ',')
            FROM UserRoles ur WHERE ur.UserId = t.UserId) AS RoleIds
    FROM Users t
   WHERE t.UserId = UserId;
  SELECT e.UserEducationId, e.UserId, e.CollegeName, e.Address, e.Qualification, e.Percentage, e.BackLogs,
         e.InsertedBy, e.InsertedDate, e.UpdatedBy, e.UpdatedDate
    FROM UserEducations e
   WHERE e.UserId = UserId
   ORDER BY e.UserEducationId;
  SELECT h.UserEmpHistoryId, h.UserId, h.Type, h.Name, h.EAddress, h.Phone, h.JobTitle, h.SupervisorName,
         h.SupervisorPhone, h.ReasonForLeaving, h.InsertedBy, h.InsertedDate, h.UpdatedBy, h.UpdatedDate,
         h.FromDate, h.ToDate, h.StartSalary, h.EndSalary, h.CountryCode, h.SupervisorCountryCode
    FROM UserEmploymentHistory h
   WHERE h.UserId = UserId
   ORDER BY h.UserEmpHistoryId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS UsersGetByGUID;
DELIMITER //
CREATE PROCEDURE UsersGetByGUID(IN RegistrationGUID VARCHAR(40) CHARSET utf8mb4, OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM Users u WHERE u.RegistrationGUID = RegistrationGUID), 1, 0);
  SELECT t.UserId, t.FirstName, t.LastName, t.Email, t.IsApproved, t.IsLockedOut, t.IsActivated,
         t.DateActivated, t.RegistrationGUID
    FROM Users t
   WHERE t.RegistrationGUID = RegistrationGUID;
END //
DELIMITER ;

-- The user's rights row for menu MenuId, or else (none for that menu) the user's general role
-- row with the most rights.
DROP PROCEDURE IF EXISTS UsersGetRoleDetailsById;
DELIMITER //
CREATE PROCEDURE UsersGetRoleDetailsById(IN UserId BIGINT, IN MenuId BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM UserRoles x WHERE x.UserId = UserId AND (x.MenuId = MenuId OR x.MenuId IS NULL)), 1, 0);
  SELECT ur.UserRoleId, ur.RoleId, ur.MenuId, ur.IsAdd, ur.IsEdit, ur.IsView, ur.IsDelete, ur.IsExport
    FROM UserRoles ur
   WHERE ur.UserId = UserId AND (ur.MenuId = MenuId OR ur.MenuId IS NULL)
   ORDER BY (ur.MenuId IS NULL), (ur.IsAdd + ur.IsEdit + ur.IsView + ur.IsDelete + ur.IsExport) DESC, ur.UserRoleId
   LIMIT 1;
END //
DELIMITER ;

-- Stores one log row; LogTitle/LogDescription not given are taken from the first entry of the
-- XML (<ArrayOfLogReport><LogReport><LogTitle>..); the XML itself is kept as it is.
DROP PROCEDURE IF EXISTS LogReportInsert;
DELIMITER //
CREATE PROCEDURE LogReportInsert(OUT QStatus BIGINT, IN LogTitle VARCHAR(200) CHARSET utf8mb4,
  IN LogDescription TEXT CHARSET utf8mb4, IN XMLLogCounts MEDIUMTEXT CHARSET utf8mb4)
BEGIN
  DECLARE v_title VARCHAR(200) CHARSET utf8mb4 DEFAULT LogTitle;
  DECLARE v_desc TEXT CHARSET utf8mb4 DEFAULT LogDescription;
  IF XMLLogCounts IS NOT NULL AND XMLLogCounts <> '' THEN
   BEGIN
    -- text that is not XML: store the row all the same, without title/description from it
    DECLARE CONTINUE HANDLER FOR 1525 BEGIN END;
    IF v_title IS NULL THEN
      SET v_title = LEFT(UsersXmlText(ExtractValue(XMLLogCounts, '//LogReport[1]/LogTitle')), 200);
    END IF;
    IF v_desc IS NULL THEN
      SET v_desc = UsersXmlText(ExtractValue(XMLLogCounts, '//LogReport[1]/LogDescription'));
    END IF;
   END;
  END IF;
  INSERT INTO LogReport (LogTitle, LogDescription, XMLLogCounts, CreatedDate)
  VALUES (v_title, v_desc, XMLLogCounts, UTC_TIMESTAMP());
  SET QStatus = 1;
END //
DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- DAL.Roles
-- ---------------------------------------------------------------------------------------------

-- RoleId NULL inserts (1), else updates (2; 0 when not found); 3 when another role has the name;
-- 0 for an empty name.
DROP PROCEDURE IF EXISTS RolesInsert;
DELIMITER //
CREATE PROCEDURE RolesInsert(OUT QStatus BIGINT, IN RoleId BIGINT, IN RoleName VARCHAR(100) CHARSET utf8mb4,
  IN IsActive TINYINT(1), IN UpdatedBy VARCHAR(100) CHARSET utf8mb4, IN UpdatedTime DATETIME)
BEGIN
  DECLARE v_name VARCHAR(100) CHARSET utf8mb4 DEFAULT TRIM(IFNULL(RoleName, ''));
  SET QStatus = 0;
  IF v_name = '' THEN
    SET QStatus = 0;
  ELSEIF EXISTS (SELECT 1 FROM Roles r WHERE r.RoleName = v_name AND (RoleId IS NULL OR r.RoleId <> RoleId)) THEN
    SET QStatus = 3;
  ELSEIF RoleId IS NULL THEN
    INSERT INTO Roles (RoleName, IsActive, OrderNo, UpdatedBy, UpdatedTime)
    SELECT v_name, IFNULL(IsActive, 1), IFNULL(MAX(r.OrderNo), 0) + 1, UpdatedBy, IFNULL(UpdatedTime, UTC_TIMESTAMP())
      FROM Roles r;
    SET QStatus = 1;
  ELSEIF EXISTS (SELECT 1 FROM Roles r WHERE r.RoleId = RoleId) THEN
    UPDATE Roles t SET t.RoleName = v_name, t.IsActive = IFNULL(IsActive, t.IsActive), t.UpdatedBy = UpdatedBy,
                       t.UpdatedTime = IFNULL(UpdatedTime, UTC_TIMESTAMP())
     WHERE t.RoleId = RoleId;
    SET QStatus = 2;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS RolesGetListByVariable;
DELIMITER //
CREATE PROCEDURE RolesGetListByVariable(IN Search VARCHAR(200) CHARSET utf8mb4, IN Sort VARCHAR(100) CHARSET utf8mb4,
  IN PageNo INT, IN Items INT, OUT Total INT)
BEGIN
  DECLARE v_offset INT DEFAULT (GREATEST(IFNULL(PageNo, 1), 1) - 1) * IFNULL(Items, 0);
  DECLARE v_items INT DEFAULT GREATEST(IFNULL(Items, 0), 0);
  DECLARE v_search VARCHAR(200) CHARSET utf8mb4 DEFAULT IFNULL(Search, '');

  SELECT COUNT(*) INTO Total FROM Roles t
   WHERE v_search = '' OR t.RoleName LIKE CONCAT('%', v_search, '%') OR t.UpdatedBy LIKE CONCAT('%', v_search, '%');

  SELECT p.* FROM (
    SELECT ROW_NUMBER() OVER (ORDER BY
             CASE WHEN Sort = 'RoleName ASC' THEN t.RoleName END ASC,
             CASE WHEN Sort = 'RoleName DESC' THEN t.RoleName END DESC,
             CASE WHEN Sort = 'IsActive ASC' THEN t.IsActive END ASC,
             CASE WHEN Sort = 'IsActive DESC' THEN t.IsActive END DESC,
             CASE WHEN Sort = 'OrderNo ASC' THEN t.OrderNo END ASC,
             CASE WHEN Sort = 'OrderNo DESC' THEN t.OrderNo END DESC,
             CASE WHEN Sort = 'UpdatedBy ASC' THEN t.UpdatedBy END ASC,
             CASE WHEN Sort = 'UpdatedBy DESC' THEN t.UpdatedBy END DESC,
             CASE WHEN Sort = 'RoleId ASC' THEN t.RoleId END ASC,
             CASE WHEN Sort = 'RoleId DESC' THEN t.RoleId END DESC,
             CASE WHEN Sort = 'UpdatedTime ASC' THEN t.UpdatedTime END ASC,
             t.UpdatedTime DESC, t.RoleId DESC) AS RId,
           t.RoleId, t.RoleName, t.IsActive, t.OrderNo, t.UpdatedBy, t.UpdatedTime
      FROM Roles t
     WHERE v_search = '' OR t.RoleName LIKE CONCAT('%', v_search, '%') OR t.UpdatedBy LIKE CONCAT('%', v_search, '%')
  ) p
  ORDER BY p.RId
  LIMIT v_items OFFSET v_offset;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS RolesGetById;
DELIMITER //
CREATE PROCEDURE RolesGetById(IN RoleId BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM Roles r WHERE r.RoleId = RoleId), 1, 0);
  SELECT t.RoleId, t.RoleName, t.IsActive, t.OrderNo, t.UpdatedBy, t.UpdatedTime FROM Roles t WHERE t.RoleId = RoleId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS RolesGetByName;
DELIMITER //
CREATE PROCEDURE RolesGetByName(IN RoleName VARCHAR(100) CHARSET utf8mb4, OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM Roles r WHERE r.RoleName = TRIM(RoleName)), 1, 0);
  SELECT t.RoleId, t.RoleName, t.IsActive, t.OrderNo, t.UpdatedBy, t.UpdatedTime FROM Roles t WHERE t.RoleName = TRIM(RoleName);
END //
DELIMITER ;

-- 1 deleted, 3 still held by a user (nothing deleted), 0 not found.
DROP PROCEDURE IF EXISTS RolesDelete;
DELIMITER //
CREATE PROCEDURE RolesDelete(IN RoleId BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = 0;
  IF EXISTS (SELECT 1 FROM Roles r WHERE r.RoleId = RoleId) THEN
    IF EXISTS (SELECT 1 FROM UserRoles ur WHERE ur.RoleId = RoleId) THEN
      SET QStatus = 3;
    ELSE
      DELETE t FROM Roles t WHERE t.RoleId = RoleId;
      SET QStatus = 1;
    END IF;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS RolesUpdateStatus;
DELIMITER //
CREATE PROCEDURE RolesUpdateStatus(IN RoleId BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = 0;
  IF EXISTS (SELECT 1 FROM Roles r WHERE r.RoleId = RoleId) THEN
    UPDATE Roles t SET t.IsActive = 1 - t.IsActive, t.UpdatedTime = UTC_TIMESTAMP() WHERE t.RoleId = RoleId;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS RolesUpdateOrderBy;
DELIMITER //
CREATE PROCEDURE RolesUpdateOrderBy(IN RoleId BIGINT, IN OrderNo BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = 0;
  IF EXISTS (SELECT 1 FROM Roles r WHERE r.RoleId = RoleId) THEN
    UPDATE Roles t SET t.OrderNo = OrderNo WHERE t.RoleId = RoleId;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- Seed: roles SuperAdmin and EndUser; the admin (admin@galtarel.local / user name admin, password
-- Admin@123 as BLL.Password.EncryptPassword gives it).
-- ---------------------------------------------------------------------------------------------
INSERT INTO Roles (RoleId, RoleName, IsActive, OrderNo, UpdatedBy, UpdatedTime) VALUES
  (1, 'SuperAdmin', 1, 1, 'system', UTC_TIMESTAMP()),
  (2, 'EndUser', 1, 2, 'system', UTC_TIMESTAMP());

INSERT INTO Users (UserId, UserNumber, FirstName, LastName, Email, Password, IsApproved, IsLockedOut,
  FailedPasswordAttemptCount, LastPasswordChangedDate, IsActivated, DateActivated, CreatedBy, CreatedDate,
  UpdatedBy, UpdatedDate)
VALUES (1, 'U0001', 'admin', 'Administrator', 'admin@galtarel.local', '4ogOS8VjwRXK79Tp1aNipQ==', 1, 0,
  0, UTC_TIMESTAMP(), 1, UTC_TIMESTAMP(), 'system', UTC_TIMESTAMP(), 'system', UTC_TIMESTAMP());

INSERT INTO UserRoles (UserId, RoleId, MenuId, IsAdd, IsEdit, IsView, IsDelete, IsExport)
VALUES (1, 1, NULL, 1, 1, 1, 1, 1);
-- =====================================================================================
-- Site settings part: AppInfo, content pages and landing-page sections
-- (PageDetails), menus (MenuItems) and contact-form enquiries (Enquiries).
-- Callers: GaltaRel.DAL.AppInfo, GaltaRel.DAL.Enquiries.
-- =====================================================================================

-- -------------------------------------------------------------------------------------
-- AppInfo: the site settings row (one per chapter; the site uses a single row).
-- LayoutLogo / FaviconLogo / LoginLogo are only written and handed back by AppInfoUpdate.
-- -------------------------------------------------------------------------------------
DROP TABLE IF EXISTS AppInfo;
CREATE TABLE AppInfo (
  AppInfoId          BIGINT NOT NULL AUTO_INCREMENT,
  ChapterId          BIGINT NULL,
  SiteName           VARCHAR(200) NOT NULL,
  BaseUrl            VARCHAR(500) NULL,
  AdminSiteUrl       VARCHAR(500) NULL,
  UserSiteUrl        VARCHAR(500) NULL,
  AdminImageUrl      VARCHAR(500) NULL,
  ServerMapUrl       VARCHAR(500) NULL,
  UploadPath         VARCHAR(500) NULL,
  UserUploadPath     VARCHAR(500) NULL,
  CompanyAddress     TEXT NULL,
  CompanyWebSite     VARCHAR(500) NULL,
  CompanyEmail       VARCHAR(200) NULL,
  CompanyPhone       VARCHAR(50) NULL,
  CustomerCareNumber VARCHAR(50) NULL,
  TollFreeNumber     VARCHAR(50) NULL,
  WhatsappNumber     VARCHAR(50) NULL,
  ContactEmail       VARCHAR(200) NULL,
  SupportEmail       VARCHAR(200) NULL,
  EnqueryEmail       VARCHAR(200) NULL,
  SenderEmail        VARCHAR(200) NULL,
  MailName           VARCHAR(200) NULL,
  MemberEmail        VARCHAR(200) NULL,
  DonationEmail      VARCHAR(200) NULL,
  EventsEmail        VARCHAR(200) NULL,
  ExhibitEmail       VARCHAR(200) NULL,
  SponsorshipEmail   VARCHAR(200) NULL,
  VolunteerEmail     VARCHAR(200) NULL,
  PresidentEmail     VARCHAR(200) NULL,
  PresidentPhone     VARCHAR(50) NULL,
  SecretaryEmail     VARCHAR(200) NULL,
  SecretaryPhone     VARCHAR(50) NULL,
  FacebookUrl        VARCHAR(500) NULL,
  TwitterUrl         VARCHAR(500) NULL,
  YoutubeUrl         VARCHAR(500) NULL,
  GooglePlusUrl      VARCHAR(500) NULL,
  InstagramUrl       VARCHAR(500) NULL,
  PageTitle          VARCHAR(500) NULL,
  MetaDescription    TEXT NULL,
  MetaKeywords       TEXT NULL,
  Topline            TEXT NULL,
  PageItems          INT NULL,
  BrevoKey           TEXT NULL,
  CapchaSiteKey      TEXT NULL,
  CapchaSecreatKey   TEXT NULL,
  ShowCapcha         VARCHAR(10) NULL,
  AppUpdate          VARCHAR(50) NULL,
  AndroidVersion     INT NULL,
  IOSVersion         INT NULL,
  DesktopVersion     INT NULL,
  LayoutLogo         VARCHAR(500) NULL,
  FaviconLogo        VARCHAR(500) NULL,
  LoginLogo          VARCHAR(500) NULL,
  UpdatedBy          VARCHAR(200) NULL,
  UpdatedTime        DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (AppInfoId),
  KEY IX_AppInfo_ChapterId (ChapterId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- -------------------------------------------------------------------------------------
-- PageDetails: content pages (public route p/{PageUrl}) and the landing-page sections.
-- SectionKey names the landing-page slot a row fills (NULL for ordinary pages):
--   Scaling, Investors, JoinOur, WhatCanBe, TaltalixRobotics  (InvestorsFEFinalGetListInitialLoad)
--   RealWorld, RealTransforming, RealApplications              (FEFinalGetListInitialLoad)
-- -------------------------------------------------------------------------------------
DROP TABLE IF EXISTS PageDetails;
CREATE TABLE PageDetails (
  PageDetailId BIGINT NOT NULL AUTO_INCREMENT,
  SectionKey   VARCHAR(50) NULL,
  PageUrl      VARCHAR(200) NULL,
  Heading      VARCHAR(500) NOT NULL,
  Description  TEXT NULL,
  IsActive     TINYINT(1) NOT NULL DEFAULT 1,
  UpdatedBy    VARCHAR(200) NULL,
  UpdatedTime  DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (PageDetailId),
  UNIQUE KEY UX_PageDetails_SectionKey (SectionKey),
  UNIQUE KEY UX_PageDetails_PageUrl (PageUrl)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- -------------------------------------------------------------------------------------
-- MenuItems: main menu (levels 1-4), footer menu and quick links (MenuType Main / Footer /
-- QuickLink). An item links to a PageDetails row (PageUrl p/{PageUrl}), a document, or OtherUrl.
-- The loaders return ParentActive = IsActive of the item's parent (of the item itself at the top
-- level), taken as a plain column so it stays TINYINT(1) and reaches .NET as a bool.
-- -------------------------------------------------------------------------------------
DROP TABLE IF EXISTS MenuItems;
CREATE TABLE MenuItems (
  MenuItemId   BIGINT NOT NULL AUTO_INCREMENT,
  MenuType     VARCHAR(20) NOT NULL DEFAULT 'Main',
  DisplayName  VARCHAR(200) NOT NULL,
  PageLevel    INT NOT NULL DEFAULT 1,
  PageParentId BIGINT NULL,
  IdPath       VARCHAR(200) NULL,
  Position     INT NOT NULL DEFAULT 0,
  PageDetailId BIGINT NULL,
  Target       VARCHAR(20) NULL,
  DocumentUrl  VARCHAR(500) NULL,
  OtherUrl     VARCHAR(500) NULL,
  IsActive     TINYINT(1) NOT NULL DEFAULT 1,
  UpdatedBy    VARCHAR(200) NULL,
  UpdatedTime  DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (MenuItemId),
  KEY IX_MenuItems_Type (MenuType, Position)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- -------------------------------------------------------------------------------------
-- Enquiries: contact-form submissions. IsActive = 1 for a new (open) enquiry.
-- -------------------------------------------------------------------------------------
DROP TABLE IF EXISTS Enquiries;
CREATE TABLE Enquiries (
  EnquiryId    BIGINT NOT NULL AUTO_INCREMENT,
  Name         VARCHAR(200) NULL,
  Email        VARCHAR(200) NULL,
  Subject      VARCHAR(500) NULL,
  Description  TEXT NULL,
  PhoneNo      VARCHAR(50) NULL,
  IsActive     TINYINT(1) NOT NULL DEFAULT 1,
  Field1       VARCHAR(500) NULL,
  Field2       VARCHAR(500) NULL,
  InsertedTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UpdatedTime  DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (EnquiryId),
  KEY IX_Enquiries_InsertedTime (InsertedTime)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- =====================================================================================
-- AppInfo procedures
-- =====================================================================================

-- Saves the settings. AppInfoId NULL: inserts (QStatus 1) unless the chapter already has a
-- settings row, which is then updated (2); AppInfoId given: updates it (2), or 0 when not found.
-- The three logos are INOUT: a non-empty value replaces the stored file name, NULL or '' keeps
-- it; each hands back the file name stored after the call.
DROP PROCEDURE IF EXISTS AppInfoUpdate;
DELIMITER //
CREATE PROCEDURE AppInfoUpdate(
  OUT QStatus BIGINT,
  IN AppInfoId BIGINT,
  IN ChapterId BIGINT,
  IN SiteName VARCHAR(200) CHARSET utf8mb4,
  IN BaseUrl VARCHAR(500) CHARSET utf8mb4,
  IN AdminSiteUrl VARCHAR(500) CHARSET utf8mb4,
  IN UserSiteUrl VARCHAR(500) CHARSET utf8mb4,
  IN AdminImageUrl VARCHAR(500) CHARSET utf8mb4,
  IN ServerMapUrl VARCHAR(500) CHARSET utf8mb4,
  IN UploadPath VARCHAR(500) CHARSET utf8mb4,
  IN UserUploadPath VARCHAR(500) CHARSET utf8mb4,
  IN CompanyAddress TEXT CHARSET utf8mb4,
  IN CompanyWebSite VARCHAR(500) CHARSET utf8mb4,
  IN CompanyEmail VARCHAR(200) CHARSET utf8mb4,
  IN CompanyPhone VARCHAR(50) CHARSET utf8mb4,
  IN CustomerCareNumber VARCHAR(50) CHARSET utf8mb4,
  IN TollFreeNumber VARCHAR(50) CHARSET utf8mb4,
  IN WhatsappNumber VARCHAR(50) CHARSET utf8mb4,
  IN ContactEmail VARCHAR(200) CHARSET utf8mb4,
  IN SupportEmail VARCHAR(200) CHARSET utf8mb4,
  IN EnqueryEmail VARCHAR(200) CHARSET utf8mb4,
  IN SenderEmail VARCHAR(200) CHARSET utf8mb4,
  IN MailName VARCHAR(200) CHARSET utf8mb4,
  IN MemberEmail VARCHAR(200) CHARSET utf8mb4,
  IN DonationEmail VARCHAR(200) CHARSET utf8mb4,
  IN EventsEmail VARCHAR(200) CHARSET utf8mb4,
  IN ExhibitEmail VARCHAR(200) CHARSET utf8mb4,
  IN SponsorshipEmail VARCHAR(200) CHARSET utf8mb4,
  IN VolunteerEmail VARCHAR(200) CHARSET utf8mb4,
  IN PresidentEmail VARCHAR(200) CHARSET utf8mb4,
  IN PresidentPhone VARCHAR(50) CHARSET utf8mb4,
  IN SecretaryEmail VARCHAR(200) CHARSET utf8mb4,
  IN SecretaryPhone VARCHAR(50) CHARSET utf8mb4,
  IN FacebookUrl VARCHAR(500) CHARSET utf8mb4,
  IN TwitterUrl VARCHAR(500) CHARSET utf8mb4,
  IN YoutubeUrl VARCHAR(500) CHARSET utf8mb4,
  IN GooglePlusUrl VARCHAR(500) CHARSET utf8mb4,
  IN InstagramUrl VARCHAR(500) CHARSET utf8mb4,
  IN PageTitle VARCHAR(500) CHARSET utf8mb4,
  IN MetaDescription TEXT CHARSET utf8mb4,
  IN MetaKeywords TEXT CHARSET utf8mb4,
  IN Topline TEXT CHARSET utf8mb4,
  IN PageItems INT,
  IN BrevoKey TEXT CHARSET utf8mb4,
  IN CapchaSiteKey TEXT CHARSET utf8mb4,
  IN CapchaSecreatKey TEXT CHARSET utf8mb4,
  IN ShowCapcha VARCHAR(10) CHARSET utf8mb4,
  IN AppUpdate VARCHAR(50) CHARSET utf8mb4,
  IN AndroidVersion INT,
  IN IOSVersion INT,
  IN DesktopVersion INT,
  IN UpdatedBy VARCHAR(200) CHARSET utf8mb4,
  INOUT LayoutLogo VARCHAR(500) CHARSET utf8mb4,
  INOUT FaviconLogo VARCHAR(500) CHARSET utf8mb4,
  INOUT LoginLogo VARCHAR(500) CHARSET utf8mb4)
BEGIN
  DECLARE v_id BIGINT DEFAULT NULL;
  SET QStatus = 0;

  IF AppInfoId IS NULL THEN
    SELECT a.AppInfoId INTO v_id FROM AppInfo a
     WHERE a.ChapterId <=> ChapterId ORDER BY a.AppInfoId LIMIT 1;
  ELSE
    SELECT a.AppInfoId INTO v_id FROM AppInfo a WHERE a.AppInfoId = AppInfoId;
  END IF;

  IF v_id IS NULL AND AppInfoId IS NULL THEN
    INSERT INTO AppInfo (ChapterId, SiteName, BaseUrl, AdminSiteUrl, UserSiteUrl, AdminImageUrl,
      ServerMapUrl, UploadPath, UserUploadPath, CompanyAddress, CompanyWebSite, CompanyEmail,
      CompanyPhone, CustomerCareNumber, TollFreeNumber, WhatsappNumber, ContactEmail, SupportEmail,
      EnqueryEmail, SenderEmail, MailName, MemberEmail, DonationEmail, EventsEmail, ExhibitEmail,
      SponsorshipEmail, VolunteerEmail, PresidentEmail, PresidentPhone, SecretaryEmail,
      SecretaryPhone, FacebookUrl, TwitterUrl, YoutubeUrl, GooglePlusUrl, InstagramUrl, PageTitle,
      MetaDescription, MetaKeywords, Topline, PageItems, BrevoKey, CapchaSiteKey, CapchaSecreatKey,
      ShowCapcha, AppUpdate, AndroidVersion, IOSVersion, DesktopVersion, LayoutLogo, FaviconLogo,
      LoginLogo, UpdatedBy, UpdatedTime)
    VALUES (ChapterId, COALESCE(SiteName, ''), BaseUrl, AdminSiteUrl, UserSiteUrl, AdminImageUrl,
      ServerMapUrl, UploadPath, UserUploadPath, CompanyAddress, CompanyWebSite, CompanyEmail,
      CompanyPhone, CustomerCareNumber, TollFreeNumber, WhatsappNumber, ContactEmail, SupportEmail,
      EnqueryEmail, SenderEmail, MailName, MemberEmail, DonationEmail, EventsEmail, ExhibitEmail,
      SponsorshipEmail, VolunteerEmail, PresidentEmail, PresidentPhone, SecretaryEmail,
      SecretaryPhone, FacebookUrl, TwitterUrl, YoutubeUrl, GooglePlusUrl, InstagramUrl, PageTitle,
      MetaDescription, MetaKeywords, Topline, PageItems, BrevoKey, CapchaSiteKey, CapchaSecreatKey,
      ShowCapcha, AppUpdate, AndroidVersion, IOSVersion, DesktopVersion, NULLIF(LayoutLogo, ''),
      NULLIF(FaviconLogo, ''), NULLIF(LoginLogo, ''), UpdatedBy, NOW());
    SET v_id = LAST_INSERT_ID();
    SET QStatus = 1;
  ELSEIF v_id IS NOT NULL THEN
    UPDATE AppInfo a SET
      a.ChapterId = COALESCE(ChapterId, a.ChapterId), a.SiteName = COALESCE(SiteName, a.SiteName),
      a.BaseUrl = BaseUrl,
      a.AdminSiteUrl = AdminSiteUrl, a.UserSiteUrl = UserSiteUrl, a.AdminImageUrl = AdminImageUrl,
      a.ServerMapUrl = ServerMapUrl, a.UploadPath = UploadPath, a.UserUploadPath = UserUploadPath,
      a.CompanyAddress = CompanyAddress, a.CompanyWebSite = CompanyWebSite,
      a.CompanyEmail = CompanyEmail, a.CompanyPhone = CompanyPhone,
      a.CustomerCareNumber = CustomerCareNumber, a.TollFreeNumber = TollFreeNumber,
      a.WhatsappNumber = WhatsappNumber, a.ContactEmail = ContactEmail,
      a.SupportEmail = SupportEmail, a.EnqueryEmail = EnqueryEmail, a.SenderEmail = SenderEmail,
      a.MailName = MailName, a.MemberEmail = MemberEmail, a.DonationEmail = DonationEmail,
      a.EventsEmail = EventsEmail, a.ExhibitEmail = ExhibitEmail,
      a.SponsorshipEmail = SponsorshipEmail, a.VolunteerEmail = VolunteerEmail,
      a.PresidentEmail = PresidentEmail, a.PresidentPhone = PresidentPhone,
      a.SecretaryEmail = SecretaryEmail, a.SecretaryPhone = SecretaryPhone,
      a.FacebookUrl = FacebookUrl, a.TwitterUrl = TwitterUrl, a.YoutubeUrl = YoutubeUrl,
      a.GooglePlusUrl = GooglePlusUrl, a.InstagramUrl = InstagramUrl, a.PageTitle = PageTitle,
      a.MetaDescription = MetaDescription, a.MetaKeywords = MetaKeywords, a.Topline = Topline,
      a.PageItems = PageItems, a.BrevoKey = BrevoKey, a.CapchaSiteKey = CapchaSiteKey,
      a.CapchaSecreatKey = CapchaSecreatKey, a.ShowCapcha = ShowCapcha, a.AppUpdate = AppUpdate,
      a.AndroidVersion = AndroidVersion, a.IOSVersion = IOSVersion,
      a.DesktopVersion = DesktopVersion,
      a.LayoutLogo = COALESCE(NULLIF(LayoutLogo, ''), a.LayoutLogo),
      a.FaviconLogo = COALESCE(NULLIF(FaviconLogo, ''), a.FaviconLogo),
      a.LoginLogo = COALESCE(NULLIF(LoginLogo, ''), a.LoginLogo),
      a.UpdatedBy = UpdatedBy, a.UpdatedTime = NOW()
    WHERE a.AppInfoId = v_id;
    SET QStatus = 2;
  END IF;

  IF v_id IS NOT NULL THEN
    SELECT a.LayoutLogo, a.FaviconLogo, a.LoginLogo INTO LayoutLogo, FaviconLogo, LoginLogo
      FROM AppInfo a WHERE a.AppInfoId = v_id;
  END IF;
END //
DELIMITER ;

-- The site's company e-mail (settings row with the lowest id); QStatus 1 when found, else 0.
DROP PROCEDURE IF EXISTS AppInfoGetEmail;
DELIMITER //
CREATE PROCEDURE AppInfoGetEmail(OUT QStatus BIGINT, OUT CompanyEmail VARCHAR(200) CHARSET utf8mb4)
BEGIN
  SET QStatus = 0;
  SET CompanyEmail = NULL;
  SELECT a.CompanyEmail, 1 INTO CompanyEmail, QStatus
    FROM AppInfo a ORDER BY a.AppInfoId LIMIT 1;
END //
DELIMITER ;

-- The site's settings row (lowest id), every column BLL.AppInfo.GetAppInfoDetails maps.
DROP PROCEDURE IF EXISTS AppInfoGetDetails;
DELIMITER //
CREATE PROCEDURE AppInfoGetDetails(OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM AppInfo a), 1, 0);
  SELECT a.AppInfoId, a.ChapterId, a.SiteName, a.BaseUrl, a.AdminSiteUrl, a.UserSiteUrl,
         a.AdminImageUrl, a.ServerMapUrl, a.UploadPath, a.UserUploadPath, a.CompanyAddress,
         a.CompanyWebSite, a.CompanyEmail, a.CompanyPhone, a.CustomerCareNumber, a.TollFreeNumber,
         a.WhatsappNumber, a.ContactEmail, a.SupportEmail, a.EnqueryEmail, a.SenderEmail,
         a.MailName, a.MemberEmail, a.DonationEmail, a.EventsEmail, a.ExhibitEmail,
         a.SponsorshipEmail, a.VolunteerEmail, a.PresidentEmail, a.PresidentPhone,
         a.SecretaryEmail, a.SecretaryPhone, a.FacebookUrl, a.TwitterUrl, a.YoutubeUrl,
         a.GooglePlusUrl, a.InstagramUrl, a.PageTitle, a.MetaDescription, a.MetaKeywords,
         a.Topline, a.PageItems, a.BrevoKey, a.CapchaSiteKey, a.CapchaSecreatKey, a.ShowCapcha,
         a.AppUpdate, a.AndroidVersion, a.IOSVersion, a.DesktopVersion, a.LayoutLogo,
         a.FaviconLogo, a.LoginLogo, a.UpdatedBy, a.UpdatedTime
    FROM AppInfo a ORDER BY a.AppInfoId LIMIT 1;
END //
DELIMITER ;

-- The settings row of one chapter (the fields up to ChapterId); QStatus 1 when found, else 0.
DROP PROCEDURE IF EXISTS AppInfoGetDetailsByChapterId;
DELIMITER //
CREATE PROCEDURE AppInfoGetDetailsByChapterId(IN ChapterId BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM AppInfo a WHERE a.ChapterId = ChapterId), 1, 0);
  SELECT a.AppInfoId, a.SiteName, a.CompanyAddress, a.CompanyWebSite, a.CompanyEmail,
         a.CompanyPhone, a.PresidentEmail, a.PresidentPhone, a.SecretaryEmail, a.SecretaryPhone,
         a.CustomerCareNumber, a.TollFreeNumber, a.FacebookUrl, a.TwitterUrl, a.YoutubeUrl,
         a.SupportEmail, a.EnqueryEmail, a.PageTitle, a.MetaDescription, a.MetaKeywords,
         a.Topline, a.PageItems, a.UpdatedBy, a.UpdatedTime, a.ChapterId
    FROM AppInfo a WHERE a.ChapterId = ChapterId ORDER BY a.AppInfoId LIMIT 1;
END //
DELIMITER ;

-- Front-end loader: landing sections RealWorld, RealTransforming, RealApplications (tables 0-2),
-- main menu (3), footer menu (4), settings (5), quick links (6). QStatus 1 when settings exist.
DROP PROCEDURE IF EXISTS FEFinalGetListInitialLoad;
DELIMITER //
CREATE PROCEDURE FEFinalGetListInitialLoad(OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM AppInfo a), 1, 0);
  -- 0..2: page sections
  SELECT p.PageDetailId, p.Heading, p.Description FROM PageDetails p
   WHERE p.SectionKey = 'RealWorld' AND p.IsActive = 1;
  SELECT p.PageDetailId, p.Heading, p.Description FROM PageDetails p
   WHERE p.SectionKey = 'RealTransforming' AND p.IsActive = 1;
  SELECT p.PageDetailId, p.Heading, p.Description FROM PageDetails p
   WHERE p.SectionKey = 'RealApplications' AND p.IsActive = 1;
  -- 3: main menu (every level; the BLL splits it by PageLevel)
  SELECT m.MenuItemId, m.DisplayName, m.PageLevel, m.PageParentId, m.IdPath, m.Position,
         m.PageDetailId, p.Heading, pm.DisplayName AS ParentPageName, p.PageUrl, m.Target,
         m.DocumentUrl, pa.IsActive AS ParentActive,
         (SELECT COUNT(*) FROM MenuItems c WHERE c.PageParentId = m.MenuItemId AND c.IsActive = 1)
           AS SubMenuItemCount,
         m.OtherUrl
    FROM MenuItems m
    LEFT JOIN PageDetails p ON p.PageDetailId = m.PageDetailId
    LEFT JOIN MenuItems pm ON pm.MenuItemId = m.PageParentId
    LEFT JOIN MenuItems pa ON pa.MenuItemId = COALESCE(m.PageParentId, m.MenuItemId)
   WHERE m.MenuType = 'Main' AND m.IsActive = 1
   ORDER BY m.PageLevel, m.Position, m.MenuItemId;
  -- 4: footer menu
  SELECT m.MenuItemId, m.DisplayName, m.PageLevel, m.PageParentId, m.IdPath, m.Position,
         m.PageDetailId, p.Heading, pm.DisplayName AS ParentPageName, p.PageUrl, m.Target,
         m.DocumentUrl, pa.IsActive AS ParentActive,
         (SELECT COUNT(*) FROM MenuItems c WHERE c.PageParentId = m.MenuItemId AND c.IsActive = 1)
           AS SubMenuItemCount,
         m.OtherUrl
    FROM MenuItems m
    LEFT JOIN PageDetails p ON p.PageDetailId = m.PageDetailId
    LEFT JOIN MenuItems pm ON pm.MenuItemId = m.PageParentId
    LEFT JOIN MenuItems pa ON pa.MenuItemId = COALESCE(m.PageParentId, m.MenuItemId)
   WHERE m.MenuType = 'Footer' AND m.IsActive = 1
   ORDER BY m.Position, m.MenuItemId;
  -- 5: settings
  SELECT a.AppInfoId, a.SiteName, a.CompanyAddress, a.CompanyWebSite, a.CompanyEmail,
         a.CompanyPhone, a.CustomerCareNumber, a.TollFreeNumber, a.FacebookUrl, a.TwitterUrl,
         a.YoutubeUrl, a.SupportEmail, a.EnqueryEmail, a.PageTitle, a.MetaDescription,
         a.MetaKeywords, a.Topline, a.PageItems, a.UpdatedTime, a.PresidentPhone, a.BaseUrl
    FROM AppInfo a ORDER BY a.AppInfoId LIMIT 1;
  -- 6: quick links
  SELECT m.MenuItemId, m.DisplayName, m.PageLevel, m.PageParentId, m.IdPath, m.Position,
         m.PageDetailId, p.Heading, pm.DisplayName AS ParentPageName, p.PageUrl, m.Target,
         m.DocumentUrl, pa.IsActive AS ParentActive,
         (SELECT COUNT(*) FROM MenuItems c WHERE c.PageParentId = m.MenuItemId AND c.IsActive = 1)
           AS SubMenuItemCount,
         m.OtherUrl
    FROM MenuItems m
    LEFT JOIN PageDetails p ON p.PageDetailId = m.PageDetailId
    LEFT JOIN MenuItems pm ON pm.MenuItemId = m.PageParentId
    LEFT JOIN MenuItems pa ON pa.MenuItemId = COALESCE(m.PageParentId, m.MenuItemId)
   WHERE m.MenuType = 'QuickLink' AND m.IsActive = 1
   ORDER BY m.Position, m.MenuItemId;
END //
DELIMITER ;

-- Investor landing page: sections Scaling, Investors, JoinOur, WhatCanBe, TaltalixRobotics
-- (tables 0-4) and the settings (5). QStatus 1 when settings exist.
DROP PROCEDURE IF EXISTS InvestorsFEFinalGetListInitialLoad;
DELIMITER //
CREATE PROCEDURE InvestorsFEFinalGetListInitialLoad(OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM AppInfo a), 1, 0);
  SELECT p.PageDetailId, p.Heading, p.Description FROM PageDetails p
   WHERE p.SectionKey = 'Scaling' AND p.IsActive = 1;
  SELECT p.PageDetailId, p.Heading, p.Description FROM PageDetails p
   WHERE p.SectionKey = 'Investors' AND p.IsActive = 1;
  SELECT p.PageDetailId, p.Heading, p.Description FROM PageDetails p
   WHERE p.SectionKey = 'JoinOur' AND p.IsActive = 1;
  SELECT p.PageDetailId, p.Heading, p.Description FROM PageDetails p
   WHERE p.SectionKey = 'WhatCanBe' AND p.IsActive = 1;
  SELECT p.PageDetailId, p.Heading, p.Description FROM PageDetails p
   WHERE p.SectionKey = 'TaltalixRobotics' AND p.IsActive = 1;
  SELECT a.AppInfoId, a.SiteName, a.CompanyAddress, a.CompanyWebSite, a.CompanyEmail,
         a.CompanyPhone, a.CustomerCareNumber, a.TollFreeNumber, a.FacebookUrl, a.TwitterUrl,
         a.YoutubeUrl, a.SupportEmail, a.EnqueryEmail, a.PageTitle, a.MetaDescription,
         a.MetaKeywords, a.Topline, a.PageItems, a.UpdatedTime, a.PresidentPhone, a.BaseUrl
    FROM AppInfo a ORDER BY a.AppInfoId LIMIT 1;
END //
DELIMITER ;

-- Main layout: settings (table 0), main menu (1), footer menu (2), quick links (3).
-- QStatus 1 when settings exist.
DROP PROCEDURE IF EXISTS FEGetListMainLayout;
DELIMITER //
CREATE PROCEDURE FEGetListMainLayout(OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM AppInfo a), 1, 0);
  SELECT a.AppInfoId, a.SiteName, a.CompanyAddress, a.CompanyWebSite, a.CompanyEmail,
         a.CompanyPhone, a.CustomerCareNumber, a.TollFreeNumber, a.FacebookUrl, a.TwitterUrl,
         a.YoutubeUrl, a.SupportEmail, a.EnqueryEmail, a.PageTitle, a.MetaDescription,
         a.MetaKeywords, a.Topline, a.PageItems, a.UpdatedTime, a.PresidentPhone, a.BaseUrl
    FROM AppInfo a ORDER BY a.AppInfoId LIMIT 1;
  SELECT m.MenuItemId, m.DisplayName, m.PageLevel, m.PageParentId, m.IdPath, m.Position,
         m.PageDetailId, p.Heading, pm.DisplayName AS ParentPageName, p.PageUrl, m.Target,
         m.DocumentUrl, pa.IsActive AS ParentActive,
         (SELECT COUNT(*) FROM MenuItems c WHERE c.PageParentId = m.MenuItemId AND c.IsActive = 1)
           AS SubMenuItemCount,
         m.OtherUrl
    FROM MenuItems m
    LEFT JOIN PageDetails p ON p.PageDetailId = m.PageDetailId
    LEFT JOIN MenuItems pm ON pm.MenuItemId = m.PageParentId
    LEFT JOIN MenuItems pa ON pa.MenuItemId = COALESCE(m.PageParentId, m.MenuItemId)
   WHERE m.MenuType = 'Main' AND m.IsActive = 1
   ORDER BY m.PageLevel, m.Position, m.MenuItemId;
  SELECT m.MenuItemId, m.DisplayName, m.PageLevel, m.PageParentId, m.IdPath, m.Position,
         m.PageDetailId, p.Heading, pm.DisplayName AS ParentPageName, p.PageUrl, m.Target,
         m.DocumentUrl, pa.IsActive AS ParentActive,
         (SELECT COUNT(*) FROM MenuItems c WHERE c.PageParentId = m.MenuItemId AND c.IsActive = 1)
           AS SubMenuItemCount,
         m.OtherUrl
    FROM MenuItems m
    LEFT JOIN PageDetails p ON p.PageDetailId = m.PageDetailId
    LEFT JOIN MenuItems pm ON pm.MenuItemId = m.PageParentId
    LEFT JOIN MenuItems pa ON pa.MenuItemId = COALESCE(m.PageParentId, m.MenuItemId)
   WHERE m.MenuType = 'Footer' AND m.IsActive = 1
   ORDER BY m.Position, m.MenuItemId;
  SELECT m.MenuItemId, m.DisplayName, m.PageLevel, m.PageParentId, m.IdPath, m.Position,
         m.PageDetailId, p.Heading, pm.DisplayName AS ParentPageName, p.PageUrl, m.Target,
         m.DocumentUrl, pa.IsActive AS ParentActive,
         (SELECT COUNT(*) FROM MenuItems c WHERE c.PageParentId = m.MenuItemId AND c.IsActive = 1)
           AS SubMenuItemCount,
         m.OtherUrl
    FROM MenuItems m
    LEFT JOIN PageDetails p ON p.PageDetailId = m.PageDetailId
    LEFT JOIN MenuItems pm ON pm.MenuItemId = m.PageParentId
    LEFT JOIN MenuItems pa ON pa.MenuItemId = COALESCE(m.PageParentId, m.MenuItemId)
   WHERE m.MenuType = 'QuickLink' AND m.IsActive = 1
   ORDER BY m.Position, m.MenuItemId;
END //
DELIMITER ;

-- =====================================================================================
-- Enquiries procedures
-- =====================================================================================

-- EnquiryId NULL: inserts an open enquiry (IsActive 1), QStatus 1. EnquiryId given: updates that
-- enquiry's text (2), or 0 when not found. EnquiryId hands back the row's id.
DROP PROCEDURE IF EXISTS EnquiriesInsert;
DELIMITER //
CREATE PROCEDURE EnquiriesInsert(
  OUT QStatus BIGINT,
  INOUT EnquiryId BIGINT,
  IN Name VARCHAR(200) CHARSET utf8mb4,
  IN Email VARCHAR(200) CHARSET utf8mb4,
  IN Subject VARCHAR(500) CHARSET utf8mb4,
  IN Description TEXT CHARSET utf8mb4,
  IN PhoneNo VARCHAR(50) CHARSET utf8mb4,
  IN Field1 VARCHAR(500) CHARSET utf8mb4,
  IN Field2 VARCHAR(500) CHARSET utf8mb4)
BEGIN
  SET QStatus = 0;
  IF EnquiryId IS NULL OR EnquiryId = 0 THEN
    INSERT INTO Enquiries (Name, Email, Subject, Description, PhoneNo, IsActive, Field1, Field2,
                           InsertedTime, UpdatedTime)
    VALUES (Name, Email, Subject, Description, PhoneNo, 1, Field1, Field2, NOW(), NOW());
    SET EnquiryId = LAST_INSERT_ID();
    SET QStatus = 1;
  ELSE
    UPDATE Enquiries e SET e.Name = Name, e.Email = Email, e.Subject = Subject,
           e.Description = Description, e.PhoneNo = PhoneNo, e.Field1 = Field1,
           e.Field2 = Field2, e.UpdatedTime = NOW()
     WHERE e.EnquiryId = EnquiryId;
    IF EXISTS (SELECT 1 FROM Enquiries e WHERE e.EnquiryId = EnquiryId) THEN
      SET QStatus = 2;
    ELSE
      SET EnquiryId = 0;
    END IF;
  END IF;
END //
DELIMITER ;

-- Deletes one enquiry: QStatus 1 when it existed, else 0.
DROP PROCEDURE IF EXISTS EnquiriesDelete;
DELIMITER //
CREATE PROCEDURE EnquiriesDelete(IN EnquiryId BIGINT, OUT QStatus BIGINT)
BEGIN
  DELETE e FROM Enquiries e WHERE e.EnquiryId = EnquiryId;
  SET QStatus = IF(ROW_COUNT() > 0, 1, 0);
END //
DELIMITER ;

-- Toggles IsActive (open / closed): QStatus 1 when the enquiry exists, else 0.
DROP PROCEDURE IF EXISTS EnquiriesUpdateStatus;
DELIMITER //
CREATE PROCEDURE EnquiriesUpdateStatus(IN EnquiryId BIGINT, OUT QStatus BIGINT)
BEGIN
  UPDATE Enquiries e SET e.IsActive = 1 - e.IsActive, e.UpdatedTime = NOW()
   WHERE e.EnquiryId = EnquiryId;
  SET QStatus = IF(ROW_COUNT() > 0, 1, 0);
END //
DELIMITER ;

-- All enquiries, newest first. QStatus 1 when there is at least one, else 0.
DROP PROCEDURE IF EXISTS EnquiriesGetList;
DELIMITER //
CREATE PROCEDURE EnquiriesGetList(OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM Enquiries e), 1, 0);
  SELECT e.EnquiryId, e.Name, e.Email, e.Subject, e.Description, e.PhoneNo, e.IsActive,
         e.InsertedTime, e.Field1, e.Field2
    FROM Enquiries e ORDER BY e.InsertedTime DESC, e.EnquiryId DESC;
END //
DELIMITER ;

-- One enquiry: QStatus 1 when found, else 0.
DROP PROCEDURE IF EXISTS EnquiriesGetById;
DELIMITER //
CREATE PROCEDURE EnquiriesGetById(IN EnquiryId BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM Enquiries e WHERE e.EnquiryId = EnquiryId), 1, 0);
  SELECT e.EnquiryId, e.Name, e.Email, e.Subject, e.Description, e.PhoneNo, e.IsActive,
         e.InsertedTime, e.Field1, e.Field2
    FROM Enquiries e WHERE e.EnquiryId = EnquiryId;
END //
DELIMITER ;

-- Paged list. Search matches Name, Email, Subject, PhoneNo, Description. FromDate / ToDate
-- ('yyyy-MM-dd' or 'dd/MM/yyyy', NULL / '' / unreadable = open) bound InsertedTime, both days
-- inclusive. Enquiries carry no event, so EventId is accepted for the caller's signature and
-- ignored. Sort: Name / Email / Subject / PhoneNo / InsertedTime with ASC or DESC; anything
-- else sorts by InsertedTime DESC. ChapterName is always NULL (enquiries have no chapter).
DROP PROCEDURE IF EXISTS EnquiriesGetListByVariable;
DELIMITER //
CREATE PROCEDURE EnquiriesGetListByVariable(
  IN EventId BIGINT,
  IN FromDate VARCHAR(30) CHARSET utf8mb4,
  IN ToDate VARCHAR(30) CHARSET utf8mb4,
  IN Search VARCHAR(200) CHARSET utf8mb4,
  IN Sort VARCHAR(50) CHARSET utf8mb4,
  IN PageNo INT,
  IN Items INT,
  OUT Total INT)
BEGIN
  DECLARE v_offset INT DEFAULT (GREATEST(COALESCE(PageNo, 1), 1) - 1) * COALESCE(Items, 10);
  DECLARE v_from DATE DEFAULT NULL;
  DECLARE v_to DATE DEFAULT NULL;
  BEGIN
    DECLARE CONTINUE HANDLER FOR SQLEXCEPTION SET v_from = NULL;
    IF FromDate REGEXP '^[0-9]{4}-[0-9]{1,2}-[0-9]{1,2}' THEN
      SET v_from = STR_TO_DATE(LEFT(FromDate, 10), '%Y-%m-%d');
    ELSEIF FromDate REGEXP '^[0-9]{1,2}/[0-9]{1,2}/[0-9]{4}' THEN
      SET v_from = STR_TO_DATE(SUBSTRING_INDEX(FromDate, ' ', 1), '%d/%m/%Y');
    END IF;
  END;
  BEGIN
    DECLARE CONTINUE HANDLER FOR SQLEXCEPTION SET v_to = NULL;
    IF ToDate REGEXP '^[0-9]{4}-[0-9]{1,2}-[0-9]{1,2}' THEN
      SET v_to = STR_TO_DATE(LEFT(ToDate, 10), '%Y-%m-%d');
    ELSEIF ToDate REGEXP '^[0-9]{1,2}/[0-9]{1,2}/[0-9]{4}' THEN
      SET v_to = STR_TO_DATE(SUBSTRING_INDEX(ToDate, ' ', 1), '%d/%m/%Y');
    END IF;
  END;

  SELECT COUNT(*) INTO Total
    FROM Enquiries e
   WHERE (Search IS NULL OR Search = ''
          OR e.Name LIKE CONCAT('%', Search, '%') OR e.Email LIKE CONCAT('%', Search, '%')
          OR e.Subject LIKE CONCAT('%', Search, '%') OR e.PhoneNo LIKE CONCAT('%', Search, '%')
          OR e.Description LIKE CONCAT('%', Search, '%'))
     AND (v_from IS NULL OR e.InsertedTime >= v_from)
     AND (v_to IS NULL OR e.InsertedTime < v_to + INTERVAL 1 DAY);

  SELECT q.RId, q.EnquiryId, q.Name, q.Email, q.Subject, q.Description, q.PhoneNo, q.IsActive,
         q.InsertedTime, q.Field1, q.Field2, q.ChapterName
    FROM (
      SELECT ROW_NUMBER() OVER (ORDER BY
               CASE WHEN Sort = 'Name ASC' THEN e.Name END ASC,
               CASE WHEN Sort = 'Name DESC' THEN e.Name END DESC,
               CASE WHEN Sort = 'Email ASC' THEN e.Email END ASC,
               CASE WHEN Sort = 'Email DESC' THEN e.Email END DESC,
               CASE WHEN Sort = 'Subject ASC' THEN e.Subject END ASC,
               CASE WHEN Sort = 'Subject DESC' THEN e.Subject END DESC,
               CASE WHEN Sort = 'PhoneNo ASC' THEN e.PhoneNo END ASC,
               CASE WHEN Sort = 'PhoneNo DESC' THEN e.PhoneNo END DESC,
               CASE WHEN Sort = 'InsertedTime ASC' THEN e.InsertedTime END ASC,
               e.InsertedTime DESC, e.EnquiryId DESC) AS RId,
             e.EnquiryId, e.Name, e.Email, e.Subject, e.Description, e.PhoneNo, e.IsActive,
             e.InsertedTime, e.Field1, e.Field2, CAST(NULL AS CHAR(200)) AS ChapterName
        FROM Enquiries e
       WHERE (Search IS NULL OR Search = ''
              OR e.Name LIKE CONCAT('%', Search, '%') OR e.Email LIKE CONCAT('%', Search, '%')
              OR e.Subject LIKE CONCAT('%', Search, '%') OR e.PhoneNo LIKE CONCAT('%', Search, '%')
              OR e.Description LIKE CONCAT('%', Search, '%'))
         AND (v_from IS NULL OR e.InsertedTime >= v_from)
         AND (v_to IS NULL OR e.InsertedTime < v_to + INTERVAL 1 DAY)
    ) q
   ORDER BY q.RId
   LIMIT Items OFFSET v_offset;
END //
DELIMITER ;

-- =====================================================================================
-- Seed
-- =====================================================================================
INSERT INTO AppInfo (ChapterId, SiteName, BaseUrl, AdminSiteUrl, UserSiteUrl, AdminImageUrl,
  ServerMapUrl, UploadPath, UserUploadPath, CompanyAddress, CompanyWebSite, CompanyEmail,
  CompanyPhone, CustomerCareNumber, TollFreeNumber, WhatsappNumber, ContactEmail, SupportEmail,
  EnqueryEmail, SenderEmail, MailName, MemberEmail, DonationEmail, EventsEmail, ExhibitEmail,
  SponsorshipEmail, VolunteerEmail, PresidentEmail, PresidentPhone, SecretaryEmail,
  SecretaryPhone, FacebookUrl, TwitterUrl, YoutubeUrl, GooglePlusUrl, InstagramUrl, PageTitle,
  MetaDescription, MetaKeywords, Topline, PageItems, BrevoKey, CapchaSiteKey, CapchaSecreatKey,
  ShowCapcha, AppUpdate, AndroidVersion, IOSVersion, DesktopVersion, LayoutLogo, FaviconLogo,
  LoginLogo, UpdatedBy, UpdatedTime)
VALUES (1, 'GaltaRel', 'http://localhost:8080/', 'http://localhost:8080/Admin/',
  'http://localhost:8080/', 'http://localhost:8080/Content/images/', '/srv/galtarel/',
  'Uploads/', 'Uploads/User/', '12 Sample Street, Sample City 10001', 'http://localhost:8080/',
  'info@galtarel.example', '+1 555 0100', '+1 555 0101', '1800 555 0102', '+1 555 0103',
  'contact@galtarel.example', 'support@galtarel.example', 'enquiry@galtarel.example',
  'noreply@galtarel.example', 'GaltaRel', 'members@galtarel.example',
  'donations@galtarel.example', 'events@galtarel.example', 'exhibit@galtarel.example',
  'sponsorship@galtarel.example', 'volunteer@galtarel.example', 'president@galtarel.example',
  '+1 555 0110', 'secretary@galtarel.example', '+1 555 0111', 'https://facebook.example/galtarel',
  'https://twitter.example/galtarel', 'https://youtube.example/galtarel',
  'https://plus.example/galtarel', 'https://instagram.example/galtarel',
  'GaltaRel - Investor Relations', 'Investor and customer relations portal.',
  'investors, customers, relations', 'Welcome to GaltaRel', 10, 'local-brevo-key',
  'local-captcha-site-key', 'local-captcha-secret-key', 'No', 'No', 1, 1, 1, 'logo.png',
  'favicon.ico', 'login-logo.png', 'seed', NOW());

INSERT INTO PageDetails (SectionKey, PageUrl, Heading, Description, IsActive, UpdatedBy) VALUES
  ('Scaling', NULL, 'Scaling with Confidence',
   'We grow step by step with partners who share our long-term view.', 1, 'seed'),
  ('Investors', NULL, 'For Investors',
   'Clear reporting, regular updates and direct access to the team.', 1, 'seed'),
  ('JoinOur', NULL, 'Join Our Journey',
   'Register as an investor and follow our progress from the inside.', 1, 'seed'),
  ('WhatCanBe', NULL, 'What Can Be Built',
   'Practical automation for everyday industrial work.', 1, 'seed'),
  ('TaltalixRobotics', NULL, 'Taltalix Robotics',
   'Our robotics venture: designed, built and tested in-house.', 1, 'seed'),
  (NULL, 'about-us', 'About Us',
   'GaltaRel connects the company with its investors and customers.', 1, 'seed'),
  (NULL, 'privacy-policy', 'Privacy Policy',
   'We keep the details you give us only to answer you and never sell them.', 1, 'seed');

INSERT INTO MenuItems (MenuType, DisplayName, PageLevel, PageParentId, IdPath, Position,
                       PageDetailId, Target, DocumentUrl, OtherUrl, IsActive, UpdatedBy)
SELECT 'Main', 'About Us', 1, NULL, '0', 1, p.PageDetailId, '_self', NULL, NULL, 1, 'seed'
  FROM PageDetails p WHERE p.PageUrl = 'about-us';
INSERT INTO MenuItems (MenuType, DisplayName, PageLevel, PageParentId, IdPath, Position,
                       PageDetailId, Target, DocumentUrl, OtherUrl, IsActive, UpdatedBy)
VALUES ('Main', 'Contact Us', 1, NULL, '0', 2, NULL, '_self', NULL, '/User/Home/ContactUsNew', 1,
        'seed');
INSERT INTO MenuItems (MenuType, DisplayName, PageLevel, PageParentId, IdPath, Position,
                       PageDetailId, Target, DocumentUrl, OtherUrl, IsActive, UpdatedBy)
SELECT 'Footer', p.Heading, 1, NULL, '0', IF(p.PageUrl = 'about-us', 1, 2), p.PageDetailId, '_self', NULL, NULL, 1,
       'seed'
  FROM PageDetails p WHERE p.PageUrl IN ('about-us', 'privacy-policy');
INSERT INTO MenuItems (MenuType, DisplayName, PageLevel, PageParentId, IdPath, Position,
                       PageDetailId, Target, DocumentUrl, OtherUrl, IsActive, UpdatedBy)
VALUES ('QuickLink', 'Contact Us', 1, NULL, '0', 1, NULL, '_self', NULL,
        '/User/Home/ContactUsNew', 1, 'seed');
-- ---------------------------------------------------------------------------------------------
-- Mail part: mail templates and sample MOU files (DAL: MailTemplates.cs, SampleMOUFile.cs).
-- ---------------------------------------------------------------------------------------------

-- MailTemplates: one row per e-mail the site sends. The site looks a template up by Name (and
-- the Id it knows, or 0), fills the [Placeholders] of Subject/Description and sends it.
DROP TABLE IF EXISTS MailTemplates;
CREATE TABLE MailTemplates (
  Id BIGINT NOT NULL AUTO_INCREMENT,
  Name VARCHAR(200) NOT NULL,
  Subject VARCHAR(500) NOT NULL,
  Description MEDIUMTEXT NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1,
  UpdatedBy VARCHAR(200) NULL,
  UpdatedDate DATETIME NULL,
  PRIMARY KEY (Id),
  UNIQUE KEY UX_MailTemplates_Name (Name)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- SampleMOUFile: the sample MOU documents the admin uploads; the active one (at most one) is
-- attached to the "MOU Sent" mails. DocumentUrl is the file name under Content/SampleMOUFile.
DROP TABLE IF EXISTS SampleMOUFile;
CREATE TABLE SampleMOUFile (
  Id BIGINT NOT NULL AUTO_INCREMENT,
  DocumentUrl VARCHAR(512) NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 0,
  UpdatedBy VARCHAR(200) NULL,
  UpdatedDate DATETIME NULL,
  PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The active template named Name. Callers pass the name with its known id ("Forgot Password", 5)
-- or the name with 0 ("SendEmail OTP", 0): the name decides (names are unique), and the id is
-- used only when no name is given. QStatus 1 with the row, else 0 and no row.
DROP PROCEDURE IF EXISTS MailTemplatesGetById;
DELIMITER //
CREATE PROCEDURE MailTemplatesGetById(IN Name VARCHAR(200), IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  DECLARE v_id BIGINT DEFAULT NULL;
  IF Name IS NOT NULL AND TRIM(Name) <> '' THEN
    SET v_id = (SELECT t.Id FROM MailTemplates t
                 WHERE t.Name = TRIM(Name) AND t.IsActive = 1
                 ORDER BY (t.Id = IFNULL(Id, 0)) DESC, t.Id ASC LIMIT 1);
  ELSEIF IFNULL(Id, 0) > 0 THEN
    SET v_id = (SELECT t.Id FROM MailTemplates t WHERE t.Id = Id AND t.IsActive = 1 LIMIT 1);
  END IF;
  SET QStatus = IF(v_id IS NULL, 0, 1);
  SELECT t.Id, t.Name, t.Subject, t.Description, t.IsActive, t.UpdatedBy, t.UpdatedDate
    FROM MailTemplates t
   WHERE t.Id = v_id;
END //
DELIMITER ;

-- Insert (Id NULL or 0: QStatus 1) or update (QStatus 2) a sample MOU file. DocumentUrl comes in
-- as the upload's extension (".pdf", or a file name "x.pdf") or 'NA'/NULL when no file was posted,
-- and goes back as the file name to save the upload under ("<Id>.pdf"), or 'NA' when nothing is
-- to be saved. An insert without a file, or an unknown Id, writes nothing: QStatus 0.
-- A row saved active makes every other row inactive.
DROP PROCEDURE IF EXISTS SampleMOUFileInsert;
DELIMITER //
CREATE PROCEDURE SampleMOUFileInsert(OUT QStatus BIGINT, IN Id BIGINT, INOUT DocumentUrl VARCHAR(512),
                                     IN IsActive TINYINT(1), IN UpdatedBy VARCHAR(200))
proc: BEGIN
  DECLARE v_hasfile TINYINT DEFAULT 0;
  DECLARE v_ext VARCHAR(512) DEFAULT '';
  DECLARE v_id BIGINT DEFAULT NULL;
  SET QStatus = 0;

  IF DocumentUrl IS NOT NULL AND TRIM(DocumentUrl) <> 'NA' THEN
    SET v_hasfile = 1;
    IF LOCATE('.', DocumentUrl) > 0 THEN
      SET v_ext = CONCAT('.', LOWER(TRIM(SUBSTRING_INDEX(DocumentUrl, '.', -1))));
    END IF;
  END IF;

  IF IFNULL(Id, 0) = 0 THEN
    IF v_hasfile = 0 THEN
      SET DocumentUrl = 'NA';
      LEAVE proc;
    END IF;
    INSERT INTO SampleMOUFile (DocumentUrl, IsActive, UpdatedBy, UpdatedDate)
    VALUES (NULL, IFNULL(IsActive, 0), UpdatedBy, NOW());
    SET v_id = LAST_INSERT_ID();
    SET DocumentUrl = CONCAT(v_id, v_ext);
    UPDATE SampleMOUFile t SET t.DocumentUrl = DocumentUrl WHERE t.Id = v_id;
    SET QStatus = 1;
  ELSE
    IF NOT EXISTS (SELECT 1 FROM SampleMOUFile t WHERE t.Id = Id) THEN
      SET DocumentUrl = 'NA';
      LEAVE proc;
    END IF;
    SET v_id = Id;
    IF v_hasfile = 1 THEN
      SET DocumentUrl = CONCAT(v_id, v_ext);
    ELSE
      SET DocumentUrl = 'NA';
    END IF;
    UPDATE SampleMOUFile t
       SET t.DocumentUrl = IF(v_hasfile = 1, DocumentUrl, t.DocumentUrl),
           t.IsActive = IFNULL(IsActive, 0),
           t.UpdatedBy = UpdatedBy,
           t.UpdatedDate = NOW()
     WHERE t.Id = v_id;
    SET QStatus = 2;
  END IF;

  IF IFNULL(IsActive, 0) = 1 THEN
    UPDATE SampleMOUFile t SET t.IsActive = 0 WHERE t.Id <> v_id AND t.IsActive = 1;
  END IF;
END //
DELIMITER ;

-- Page PageNo of Items rows, searched on the file name and the updater, in the order Sort names
-- (a column of the list and ASC/DESC; anything else: UpdatedDate DESC). RId = position in that
-- order; Total = matching rows.
DROP PROCEDURE IF EXISTS SampleMOUFileGetListByVariable;
DELIMITER //
CREATE PROCEDURE SampleMOUFileGetListByVariable(IN Search VARCHAR(200), IN Sort VARCHAR(100), IN PageNo INT,
                                                IN Items INT, OUT Total INT)
BEGIN
  DECLARE v_items INT DEFAULT IF(IFNULL(Items, 0) < 1, 25, Items);
  DECLARE v_offset INT DEFAULT (GREATEST(IFNULL(PageNo, 1), 1) - 1) * IF(IFNULL(Items, 0) < 1, 25, Items);
  DECLARE v_search VARCHAR(200) DEFAULT IFNULL(TRIM(Search), '');
  DECLARE v_sort VARCHAR(100) DEFAULT LOWER(TRIM(IFNULL(Sort, '')));

  SELECT COUNT(*) INTO Total
    FROM SampleMOUFile t
   WHERE v_search = ''
      OR t.DocumentUrl LIKE CONCAT('%', v_search, '%')
      OR t.UpdatedBy LIKE CONCAT('%', v_search, '%');

  SELECT x.RId, x.Id, x.DocumentUrl, x.IsActive, x.UpdatedBy, x.UpdatedDate
    FROM (
      SELECT ROW_NUMBER() OVER (
               ORDER BY CASE WHEN v_sort = 'id asc' THEN t.Id END ASC,
                        CASE WHEN v_sort = 'id desc' THEN t.Id END DESC,
                        CASE WHEN v_sort = 'documenturl asc' THEN t.DocumentUrl END ASC,
                        CASE WHEN v_sort = 'documenturl desc' THEN t.DocumentUrl END DESC,
                        CASE WHEN v_sort = 'isactive asc' THEN t.IsActive END ASC,
                        CASE WHEN v_sort = 'isactive desc' THEN t.IsActive END DESC,
                        CASE WHEN v_sort = 'updatedby asc' THEN t.UpdatedBy END ASC,
                        CASE WHEN v_sort = 'updatedby desc' THEN t.UpdatedBy END DESC,
                        CASE WHEN v_sort = 'updateddate asc' THEN t.UpdatedDate END ASC,
                        t.UpdatedDate DESC, t.Id DESC) AS RId,
             t.Id, t.DocumentUrl, t.IsActive, t.UpdatedBy, t.UpdatedDate
        FROM SampleMOUFile t
       WHERE v_search = ''
          OR t.DocumentUrl LIKE CONCAT('%', v_search, '%')
          OR t.UpdatedBy LIKE CONCAT('%', v_search, '%')
    ) x
   ORDER BY x.RId
   LIMIT v_items OFFSET v_offset;
END //
DELIMITER ;

-- Every file, the active one first (then the most recently updated). QStatus 1 when there is
-- any row, else 0.
DROP PROCEDURE IF EXISTS SampleMOUFileGetList;
DELIMITER //
CREATE PROCEDURE SampleMOUFileGetList(OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM SampleMOUFile t), 1, 0);
  SELECT t.Id, t.DocumentUrl, t.IsActive, t.UpdatedBy, t.UpdatedDate
    FROM SampleMOUFile t
   ORDER BY t.IsActive DESC, t.UpdatedDate DESC, t.Id DESC;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS SampleMOUFileGetById;
DELIMITER //
CREATE PROCEDURE SampleMOUFileGetById(IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  SET QStatus = IF(EXISTS (SELECT 1 FROM SampleMOUFile t WHERE t.Id = Id), 1, 0);
  SELECT t.Id, t.DocumentUrl, t.IsActive, t.UpdatedBy, t.UpdatedDate
    FROM SampleMOUFile t
   WHERE t.Id = Id;
END //
DELIMITER ;

-- Switches the row's IsActive; switching it on switches every other row off. QStatus 1 when
-- the row exists, else 0.
DROP PROCEDURE IF EXISTS SampleMOUFileUpdateStatus;
DELIMITER //
CREATE PROCEDURE SampleMOUFileUpdateStatus(IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  DECLARE v_active TINYINT DEFAULT NULL;
  SET v_active = (SELECT t.IsActive FROM SampleMOUFile t WHERE t.Id = Id);
  IF v_active IS NULL THEN
    SET QStatus = 0;
  ELSE
    UPDATE SampleMOUFile t SET t.IsActive = IF(v_active = 1, 0, 1), t.UpdatedDate = NOW() WHERE t.Id = Id;
    IF v_active = 0 THEN
      UPDATE SampleMOUFile t SET t.IsActive = 0 WHERE t.Id <> Id AND t.IsActive = 1;
    END IF;
    SET QStatus = 1;
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS SampleMOUFileDelete;
DELIMITER //
CREATE PROCEDURE SampleMOUFileDelete(IN Id BIGINT, OUT QStatus BIGINT)
BEGIN
  DELETE t FROM SampleMOUFile t WHERE t.Id = Id;
  SET QStatus = IF(ROW_COUNT() > 0, 1, 0);
END //
DELIMITER ;

-- Seed: the templates the site asks for. Placeholders are the ones each caller replaces
-- (StringBuilder.Replace is case-sensitive: [USERNAME] and [UserName] differ).
INSERT INTO MailTemplates (Id, Name, Subject, Description, IsActive, UpdatedBy, UpdatedDate) VALUES
(5, 'Forgot Password', 'Your new password',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Dear [UserName],</p>
<p>A new password was generated for your account <b>[NewUserEmail]</b>.</p>
<p>Password: <b>[Password]</b></p>
<p>Please <a href="[baseurl]Admin/Account/LogOn">log in</a> and change it. If you did not ask for a new password, write to us at <a href="mailto:[TEmail]">[TEmail]</a>.</p>
<p>Thank you,<br />The team</p>
</div>', 1, 'seed', NOW()),

(6, 'Document Rejection', 'Your document was not accepted',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Dear [CustomerName],</p>
<p>We have reviewed the document you uploaded for [Email], and we could not accept it.</p>
<p>Reason: <b>[RejectReason]</b></p>
<p>Please <a href="[baseurl]">log in</a> and upload a corrected document.</p>
<p>Thank you,<br />[ApplicationName]</p>
</div>', 1, 'seed', NOW()),

(7, 'MOU Rejection', 'Your signed MOU was not accepted',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Dear [CustomerName],</p>
<p>We have reviewed the signed MOU you sent for [Email], and we could not accept it.</p>
<p>Reason: <b>[RejectReason]</b></p>
<p>Please <a href="[baseurl]">log in</a> and upload a corrected signed copy.</p>
<p>Thank you,<br />[ApplicationName]</p>
</div>', 1, 'seed', NOW()),

(8, 'Document Verify', 'Your documents are verified: please sign the MOU',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Dear [CustomerName],</p>
<p>Your documents are verified. Attached is our Memorandum of Understanding (MOU).</p>
<p>Please sign it and upload the signed copy after you <a href="[baseurl]">log in</a> with [Email].</p>
<p>Thank you,<br />[ApplicationName]</p>
</div>', 1, 'seed', NOW()),

(9, 'MOU Verify', 'Your signed MOU is verified',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Dear [CustomerName],</p>
<p>We have received and verified your signed MOU. Thank you.</p>
<p>You can follow the next steps after you <a href="[baseurl]">log in</a> with [Email].</p>
<p>Thank you,<br />[ApplicationName]</p>
</div>', 1, 'seed', NOW()),

(10, 'Login Approved', 'Your login is approved',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Dear [CustomerName],</p>
<p>Your registration (SSN [SSNNo]) is approved and you can now log in.</p>
<p>Login: <b>[Email]</b><br />Password: <b>[Password]</b></p>
<p><a href="[baseurl]">Log in here</a> and upload your documents.</p>
<p>Thank you,<br />[ApplicationName]</p>
</div>', 1, 'seed', NOW()),

(18, 'Document Verification Successful', 'Your documents are verified',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Dear [CustomerName],</p>
<p>The documents you uploaded for [Email] have been verified successfully.</p>
<p>We will send you the MOU to sign shortly. You can follow your application after you <a href="[baseurl]">log in</a>.</p>
<p>Thank you,<br />[ApplicationName]</p>
</div>', 1, 'seed', NOW()),

(19, 'Hold', 'Your application is on hold',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Dear [InvestorName],</p>
<p>Your application for [Email] has been put on hold while we review it. We will write to you again when the review is done.</p>
<p>You can see its status after you <a href="[baseurl]">log in</a>.</p>
<p>Thank you,<br />[ApplicationName]</p>
</div>', 1, 'seed', NOW()),

(20, 'Our CEO Live Chat', 'Thank you for contacting us',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Hello,</p>
<p>Thank you for your message to our CEO. We have received it and will get back to you soon.</p>
<p>Meanwhile you can visit us at <a href="[baseurl]">[baseurl]</a>.</p>
<p>Thank you,<br />[ApplicationName]</p>
</div>', 1, 'seed', NOW()),

(21, 'Investor for User', 'Thank you for registering as an investor',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Dear [UserName],</p>
<p>Thank you for registering as an investor with [SiteName]. Our team will review your details and write to you when your login is approved.</p>
<p>Visit us at <a href="[usersiteurl]">[usersiteurl]</a>. Questions: [TPhone], <a href="mailto:[TEmail]">[TEmail]</a>.</p>
<p>Follow us: <a href="[FBUrl]">Facebook</a> | <a href="[TWUrl]">Twitter</a> | <a href="[YUrl]">YouTube</a> | <a href="[GUrl]">Google</a></p>
<p>Thank you,<br />[SiteName]</p>
</div>', 1, 'seed', NOW()),

(22, 'Investor for Admin', 'New investor registration',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Hello,</p>
<p>[USERNAME] has registered as an investor on [SiteName]:</p>
<table cellpadding="4" style="border-collapse:collapse">
<tr><td>Name</td><td><b>[Name]</b></td></tr>
<tr><td>E-mail</td><td>[Email]</td></tr>
<tr><td>Phone</td><td>[phoneNumber]</td></tr>
<tr><td>SSN</td><td>[SSNNo]</td></tr>
</table>
<p>Review the registration in the <a href="[usersiteurl]Admin">admin area</a>.</p>
<p>[SiteName] | [TPhone] | <a href="mailto:[TEmail]">[TEmail]</a> | <a href="[FBUrl]">Facebook</a> | <a href="[TWUrl]">Twitter</a> | <a href="[GUrl]">Google</a></p>
</div>', 1, 'seed', NOW()),

(23, 'SendEmail OTP', 'Your verification code',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Dear [CustomerName],</p>
<p>Your verification code for [EMAIL] is:</p>
<p style="font-size:24px;letter-spacing:4px"><b>[OTP]</b></p>
<p>It is valid for 2 minutes. If you did not ask for it, ignore this mail.</p>
<p>Questions: [TPhoneNo], <a href="mailto:[TEmail]">[TEmail]</a> | <a href="[FBUrl]">Facebook</a> | <a href="[TWUrl]">Twitter</a> | <a href="[YUrl]">YouTube</a></p>
<p>&copy; [Year] <a href="[baseurl]">[SiteName]</a></p>
</div>', 1, 'seed', NOW());
-- ---------------------------------------------------------------------------------------------
-- Seed rows re-inserted for the admin investor pages (after the mail part).
-- Templates 8, 9 and 10 are filled both by the investor callers (Admin/InvestorsController
-- replaces [InvestorName]) and by the customer callers ([CustomerName]); StringBuilder.Replace
-- leaves a placeholder it is not given as it is, so these bodies carry only the placeholders
-- every caller replaces: [Email], [baseurl], [ApplicationName] (and [SSNNo], [Password] in 10).
-- ---------------------------------------------------------------------------------------------
REPLACE INTO MailTemplates (Id, Name, Subject, Description, IsActive, UpdatedBy, UpdatedDate) VALUES
(8, 'Document Verify', 'Your documents are verified: please sign the MOU',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Hello,</p>
<p>The documents of your account [Email] are verified. Attached is our Memorandum of Understanding (MOU).</p>
<p>Please sign it and upload the signed copy after you <a href="[baseurl]">log in</a> with [Email].</p>
<p>Thank you,<br />[ApplicationName]</p>
</div>', 1, 'seed', NOW()),

(9, 'MOU Verify', 'Your signed MOU is verified',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Hello,</p>
<p>We have received and verified the signed MOU of your account [Email]. Thank you.</p>
<p>You can follow the next steps after you <a href="[baseurl]">log in</a> with [Email].</p>
<p>Thank you,<br />[ApplicationName]</p>
</div>', 1, 'seed', NOW()),

(10, 'Login Approved', 'Your login is approved',
'<div style="font-family:Arial,sans-serif;font-size:14px;color:#333">
<p>Hello,</p>
<p>Your registration (SSN [SSNNo]) is approved and you can now log in.</p>
<p>Login: <b>[Email]</b><br />Password: <b>[Password]</b></p>
<p><a href="[baseurl]">Log in here</a> and upload your documents.</p>
<p>Thank you,<br />[ApplicationName]</p>
</div>', 1, 'seed', NOW());
-- ============================== PageDetails (content pages p/{PageUrl}) ==============================

-- The active content page with this PageUrl; QStatus 1 when found, else 0.
DROP PROCEDURE IF EXISTS PageDetailsGetByUrl;
DELIMITER //
CREATE PROCEDURE PageDetailsGetByUrl(IN PageUrl VARCHAR(200) CHARSET utf8mb4, OUT QStatus BIGINT)
BEGIN
  SELECT p.PageDetailId, p.Heading, p.Description FROM PageDetails p
   WHERE p.PageUrl = PageUrl AND p.IsActive = 1
   LIMIT 1;
  SET QStatus = IF(FOUND_ROWS() > 0, 1, 0);
END //
DELIMITER ;
