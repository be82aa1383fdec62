-- CodeSchedule database for MariaDB: tables, lookup rows and every stored procedure the library calls.
-- Parameters are given in the order the callers pass their values.

create table if not exists status (
    statuscode int not null primary key,
    description varchar(50) not null
);
insert ignore into status (statuscode, description) values
    (6, 'Running'), (7, 'Stopping'), (8, 'Failed'), (9, 'Successful'), (10, 'Aborted'),
    (11, 'Starting'), (12, 'Running'), (13, 'Stopping'), (14, 'Failed'), (15, 'Successful'), (16, 'Aborted'),
    (17, 'Unknown'), (18, 'Unknown'), (19, 'Started With Errors');

create table if not exists configuration (
    smtpserver varchar(255) null,
    smtpusername varchar(255) null,
    smtppassword varchar(255) null,
    smtprequiresssl tinyint(1) not null default 0,
    notificationfromemailaddress varchar(255) null
);

create table if not exists job (
    jobid int not null auto_increment primary key,
    name varchar(255) not null,
    description varchar(255) not null,
    onsuccessemail varchar(2000) null,
    onfailureemail varchar(2000) null,
    onsuccessorfailureemail varchar(2000) null
);

create table if not exists process (
    processid int not null auto_increment primary key,
    name varchar(255) not null,
    description varchar(255) null,
    assemblypath varchar(1000) not null,
    typename varchar(255) not null
);

create table if not exists processsetting (
    processsettingid int not null auto_increment primary key,
    processid int not null,
    settingname varchar(255) not null,
    foreign key (processid) references process (processid) on delete cascade
);

create table if not exists jobprocess (
    jobprocessid int not null auto_increment primary key,
    jobid int not null,
    processid int not null,
    sequence int not null,
    continueonfailure tinyint(1) not null default 0,
    foreign key (jobid) references job (jobid) on delete cascade,
    foreign key (processid) references process (processid) on delete cascade
);

create table if not exists jobprocesssetting (
    jobprocesssettingid int not null auto_increment primary key,
    processsettingid int not null,
    jobprocessid int not null,
    settingvalue text null,
    foreign key (processsettingid) references processsetting (processsettingid) on delete cascade,
    foreign key (jobprocessid) references jobprocess (jobprocessid) on delete cascade
);

create table if not exists jobschedule (
    jobscheduleid int not null auto_increment primary key,
    jobid int not null,
    name varchar(255) null,
    description varchar(255) null,
    frequencytypecode int not null,
    frequency int not null default 0,
    startdate datetime null,
    starttime int not null default 0,
    enddate datetime null,
    dayofweek varchar(7) null,
    dayofmonth tinyint unsigned not null default 0,
    isrepeating tinyint(1) not null default 0,
    repeatingfrequency int not null default 0,
    maxduration int not null default 0,
    lastrandatetime datetime null,
    lastranfinishdatetime datetime null,
    nextscheduleddatetime datetime null,
    isenabled tinyint(1) not null default 0,
    foreign key (jobid) references job (jobid) on delete cascade
);

-- the trial starts when the schema is first loaded; a registration key counts only when the maker's server accepts it
create table if not exists registration (
    trialstartdate datetime not null,
    registrationkey varchar(255) null
);
insert into registration (trialstartdate) select now() from dual where not exists (select * from registration);

create table if not exists jobstatus (
    jobstatusid int not null auto_increment primary key,
    jobid int not null,
    startdatetime datetime null,
    enddatetime datetime null,
    jobstatuscode int not null,
    foreign key (jobid) references job (jobid) on delete cascade
);

create table if not exists jobstatusdetail (
    jobstatusdetailid int not null auto_increment primary key,
    jobstatusid int not null,
    processid int not null,
    startdatetime datetime null,
    enddatetime datetime null,
    processstatuscode int not null,
    message text null,
    foreign key (jobstatusid) references jobstatus (jobstatusid) on delete cascade
);

delimiter //
-- Job
create or replace procedure JobGetByID(pJobID int)
    select j.*,
        (select max(s.lastrandatetime) from jobschedule s where s.jobid = j.jobid) as lastrandatetime,
        (select min(s.nextscheduleddatetime) from jobschedule s where s.jobid = j.jobid and s.isenabled = 1) as nextscheduleddatetime
    from job j where j.jobid = pJobID //
create or replace procedure JobListGet()
    select j.*,
        (select max(s.lastrandatetime) from jobschedule s where s.jobid = j.jobid) as lastrandatetime,
        (select min(s.nextscheduleddatetime) from jobschedule s where s.jobid = j.jobid and s.isenabled = 1) as nextscheduleddatetime
    from job j order by j.name //
create or replace procedure JobCreate(pName varchar(255), pDescription varchar(255), pOnSuccessEmail varchar(2000),
        pOnFailureEmail varchar(2000), pOnSuccessOrFailureEmail varchar(2000))
begin
    insert into job (name, description, onsuccessemail, onfailureemail, onsuccessorfailureemail)
        values (pName, pDescription, pOnSuccessEmail, pOnFailureEmail, pOnSuccessOrFailureEmail);
    select last_insert_id();
end //
create or replace procedure JobUpdate(pJobID int, pName varchar(255), pDescription varchar(255), pOnSuccessEmail varchar(2000),
        pOnFailureEmail varchar(2000), pOnSuccessOrFailureEmail varchar(2000))
    update job set name = pName, description = pDescription, onsuccessemail = pOnSuccessEmail,
        onfailureemail = pOnFailureEmail, onsuccessorfailureemail = pOnSuccessOrFailureEmail
    where jobid = pJobID //
create or replace procedure JobDelete(pJobID int)
    delete from job where jobid = pJobID //

-- Process
create or replace procedure ProcessGetByID(pProcessID int)
    select * from process where processid = pProcessID //
create or replace procedure ProcessListGet()
    select * from process order by name //
create or replace procedure ProcessCreate(pName varchar(255), pDescription varchar(255), pAssemblyPath varchar(1000), pTypeName varchar(255))
begin
    insert into process (name, description, assemblypath, typename) values (pName, pDescription, pAssemblyPath, pTypeName);
    select last_insert_id();
end //
create or replace procedure ProcessUpdate(pProcessID int, pName varchar(255), pDescription varchar(255), pAssemblyPath varchar(1000), pTypeName varchar(255))
    update process set name = pName, description = pDescription, assemblypath = pAssemblyPath, typename = pTypeName
    where processid = pProcessID //
create or replace procedure ProcessDelete(pProcessID int)
    delete from process where processid = pProcessID //

-- ProcessSetting
create or replace procedure ProcessSettingGetByID(pProcessSettingID int)
    select * from processsetting where processsettingid = pProcessSettingID //
create or replace procedure ProcessSetting_ListGetByProcessID(pProcessID int)
    select * from processsetting where processid = pProcessID order by settingname //
create or replace procedure ProcessSettingCreate(pProcessID int, pSettingName varchar(255))
begin
    insert into processsetting (processid, settingname) values (pProcessID, pSettingName);
    select last_insert_id();
end //
create or replace procedure ProcessSettingUpdate(pProcessSettingID int, pProcessID int, pSettingName varchar(255))
    update processsetting set processid = pProcessID, settingname = pSettingName where processsettingid = pProcessSettingID //
create or replace procedure ProcessSettingDelete(pProcessSettingID int)
    delete from processsetting where processsettingid = pProcessSettingID //

-- JobProcess
create or replace procedure JobProcessGetByID(pJobProcessID int)
    select * from jobprocess where jobprocessid = pJobProcessID //
create or replace procedure JobProcessListGet()
    select * from jobprocess order by jobid, sequence //
create or replace procedure JobProcessListGetByJobID(pJobID int)
    select * from jobprocess where jobid = pJobID order by sequence //
create or replace procedure JobProcessCreate(pJobID int, pProcessID int, pSequence int, pContinueOnFailure tinyint(1))
begin
    insert into jobprocess (jobid, processid, sequence, continueonfailure) values (pJobID, pProcessID, pSequence, pContinueOnFailure);
    select last_insert_id();
end //
create or replace procedure JobProcessUpdate(pJobProcessID int, pJobID int, pProcessID int, pSequence int, pContinueOnFailure tinyint(1))
    update jobprocess set jobid = pJobID, processid = pProcessID, sequence = pSequence, continueonfailure = pContinueOnFailure
    where jobprocessid = pJobProcessID //
create or replace procedure JobProcessDelete(pJobProcessID int)
    delete from jobprocess where jobprocessid = pJobProcessID //

-- JobProcessSetting
create or replace procedure JobProcessSettingGetByID(pJobProcessSettingID int)
    select jps.*, ps.settingname from jobprocesssetting jps
        join processsetting ps on ps.processsettingid = jps.processsettingid
    where jps.jobprocesssettingid = pJobProcessSettingID //
create or replace procedure JobProcessSettingListGetByJobProcess(pJobProcessID int)
    select jps.*, ps.settingname from jobprocesssetting jps
        join processsetting ps on ps.processsettingid = jps.processsettingid
    where jps.jobprocessid = pJobProcessID order by ps.settingname //
create or replace procedure JobProcessSettingCreate(pProcessSettingID int, pJobProcessID int, pSettingValue text)
begin
    insert into jobprocesssetting (processsettingid, jobprocessid, settingvalue) values (pProcessSettingID, pJobProcessID, pSettingValue);
    select last_insert_id();
end //
create or replace procedure JobProcessSettingUpdate(pJobProcessSettingID int, pProcessSettingID int, pJobProcessID int, pSettingValue text)
    update jobprocesssetting set processsettingid = pProcessSettingID, jobprocessid = pJobProcessID, settingvalue = pSettingValue
    where jobprocesssettingid = pJobProcessSettingID //
create or replace procedure JobProcessSettingDelete(pJobProcessSettingID int)
    delete from jobprocesssetting where jobprocesssettingid = pJobProcessSettingID //

-- JobSchedule
create or replace procedure JobScheduleGetByID(pJobScheduleID int)
    select * from jobschedule where jobscheduleid = pJobScheduleID //
create or replace procedure JobScheduleListGet()
    select * from jobschedule order by jobid, name //
create or replace procedure JobScheduleListGetByEnabled(pEnabled tinyint(1))
    select * from jobschedule where isenabled = pEnabled order by jobid, name //
create or replace procedure JobScheduleListGetByJobID(pJobID int)
    select * from jobschedule where jobid = pJobID order by name //
create or replace procedure JobScheduleCreate(pJobID int, pName varchar(255), pDescription varchar(255), pFrequencyTypeCode int,
        pFrequency int, pStartDate datetime, pStartTime int, pEndDate datetime, pDayOfWeek varchar(7), pDayOfMonth tinyint unsigned,
        pIsRepeating tinyint(1), pRepeatingFrequency int, pMaxDuration int, pIsEnabled tinyint(1))
begin
    insert into jobschedule (jobid, name, description, frequencytypecode, frequency, startdate, starttime, enddate, dayofweek,
            dayofmonth, isrepeating, repeatingfrequency, maxduration, isenabled)
        values (pJobID, pName, pDescription, pFrequencyTypeCode, pFrequency, pStartDate, pStartTime, pEndDate, pDayOfWeek,
            pDayOfMonth, pIsRepeating, pRepeatingFrequency, pMaxDuration, pIsEnabled);
    select last_insert_id();
end //
create or replace procedure JobScheduleUpdate(pJobScheduleID int, pJobID int, pName varchar(255), pDescription varchar(255),
        pFrequencyTypeCode int, pFrequency int, pStartDate datetime, pStartTime int, pEndDate datetime, pDayOfWeek varchar(7),
        pDayOfMonth tinyint unsigned, pIsRepeating tinyint(1), pRepeatingFrequency int, pMaxDuration int, pIsEnabled tinyint(1))
    update jobschedule set jobid = pJobID, name = pName, description = pDescription, frequencytypecode = pFrequencyTypeCode,
        frequency = pFrequency, startdate = pStartDate, starttime = pStartTime, enddate = pEndDate, dayofweek = pDayOfWeek,
        dayofmonth = pDayOfMonth, isrepeating = pIsRepeating, repeatingfrequency = pRepeatingFrequency,
        maxduration = pMaxDuration, isenabled = pIsEnabled
    where jobscheduleid = pJobScheduleID //
create or replace procedure JobSchedulePartialUpdate(pJobScheduleID int, pLastRanDateTime datetime, pNextScheduledDateTime datetime,
        pLastRanFinishDateTime datetime)
    update jobschedule set lastrandatetime = pLastRanDateTime, nextscheduleddatetime = pNextScheduledDateTime,
        lastranfinishdatetime = pLastRanFinishDateTime
    where jobscheduleid = pJobScheduleID //
create or replace procedure JobScheduleDelete(pJobScheduleID int)
    delete from jobschedule where jobscheduleid = pJobScheduleID //

-- JobStatus
create or replace procedure JobStatusGetByID(pJobStatusID int)
    select js.*, j.name as jobname, s.description as jobstatus from jobstatus js
        join job j on j.jobid = js.jobid
        left join status s on s.statuscode = js.jobstatuscode
    where js.jobstatusid = pJobStatusID //
create or replace procedure JobStatusListGet()
    select js.*, j.name as jobname, s.description as jobstatus from jobstatus js
        join job j on j.jobid = js.jobid
        left join status s on s.statuscode = js.jobstatuscode
    order by js.startdatetime desc, js.jobstatusid desc //
create or replace procedure JobStatusListGetRunning()
    select js.*, j.name as jobname, s.description as jobstatus from jobstatus js
        join job j on j.jobid = js.jobid
        left join status s on s.statuscode = js.jobstatuscode
    where js.jobstatuscode in (6, 19)
    order by js.startdatetime, js.jobstatusid //
create or replace procedure JobStatusListGetHistory(pJobID int)
    select js.*, j.name as jobname, s.description as jobstatus from jobstatus js
        join job j on j.jobid = js.jobid
        left join status s on s.statuscode = js.jobstatuscode
    where js.jobid = pJobID
    order by js.startdatetime desc, js.jobstatusid desc //
create or replace procedure JobStatusCreate(pJobID int, pStartDateTime datetime, pEndDateTime datetime, pJobStatusCode int)
begin
    insert into jobstatus (jobid, startdatetime, enddatetime, jobstatuscode) values (pJobID, pStartDateTime, pEndDateTime, pJobStatusCode);
    select last_insert_id();
end //
create or replace procedure JobStatusUpdate(pJobStatusID int, pJobID int, pStartDateTime datetime, pEndDateTime datetime, pJobStatusCode int)
    update jobstatus set jobid = pJobID, startdatetime = pStartDateTime, enddatetime = pEndDateTime, jobstatuscode = pJobStatusCode
    where jobstatusid = pJobStatusID //
create or replace procedure JobStatusDelete(pJobStatusID int)
    delete from jobstatus where jobstatusid = pJobStatusID //
-- runs and process details that a stopped runner left Running (or Starting) become Unknown
create or replace procedure JobStatusCleanUp()
begin
    update jobstatus set jobstatuscode = 17 where jobstatuscode in (6, 19);
    update jobstatusdetail set processstatuscode = 18 where processstatuscode in (11, 12);
end //

-- JobStatusDetail
create or replace procedure JobStatusDetailGetByID(pJobStatusDetailID int)
    select d.*, p.name as processname, s.description as processstatus from jobstatusdetail d
        left join process p on p.processid = d.processid
        left join status s on s.statuscode = d.processstatuscode
    where d.jobstatusdetailid = pJobStatusDetailID //
create or replace procedure JobStatusDetailListGetByJobStatusID(pJobStatusID int)
    select d.*, p.name as processname, s.description as processstatus from jobstatusdetail d
        left join process p on p.processid = d.processid
        left join status s on s.statuscode = d.processstatuscode
    where d.jobstatusid = pJobStatusID
    order by d.startdatetime, d.jobstatusdetailid //
create or replace procedure JobStatusDetailCreate(pJobStatusID int, pProcessID int, pStartDateTime datetime, pEndDateTime datetime,
        pProcessStatusCode int, pMessage text)
begin
    insert into jobstatusdetail (jobstatusid, processid, startdatetime, enddatetime, processstatuscode, message)
        values (pJobStatusID, pProcessID, pStartDateTime, pEndDateTime, pProcessStatusCode, pMessage);
    select last_insert_id();
end //
create or replace procedure JobStatusDetailUpdate(pJobStatusDetailID int, pJobStatusID int, pProcessID int, pStartDateTime datetime,
        pEndDateTime datetime, pProcessStatusCode int, pMessage text)
    update jobstatusdetail set jobstatusid = pJobStatusID, processid = pProcessID, startdatetime = pStartDateTime,
        enddatetime = pEndDateTime, processstatuscode = pProcessStatusCode, message = pMessage
    where jobstatusdetailid = pJobStatusDetailID //
create or replace procedure JobStatusDetailDelete(pJobStatusDetailID int)
    delete from jobstatusdetail where jobstatusdetailid = pJobStatusDetailID //

delimiter ;
