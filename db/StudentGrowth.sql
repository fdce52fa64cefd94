-- StudentGrowth: the tables that DataOper reads and writes, and the rows the site needs to start.
CREATE TABLE [J1_User] (
    [UserID] int PRIMARY KEY IDENTITY(1,1),
    [TeacherName] nvarchar(50),
    [UserName] nvarchar(50),
    [PassWord] nvarchar(50),
    [Beizhu] nvarchar(200),
    [Purview] nvarchar(500),
    [Enter] bit NOT NULL DEFAULT 0
)
CREATE TABLE [J1_Department] (
    [CID] int PRIMARY KEY IDENTITY(1,1),
    [DepartmentName] nvarchar(50),
    [Beizhu] nvarchar(200)
)
CREATE TABLE [J1_Class] (
    [ClassID] int PRIMARY KEY IDENTITY(1,1),
    [ClassName] nvarchar(50),
    [LearnLevel] nvarchar(50),
    [ClassTeacher] int,
    [Department] int,
    [beizhu] nvarchar(200)
)
CREATE TABLE [J1_Criterion] (
    [CID] int PRIMARY KEY IDENTITY(1,1),
    [Criterion] nvarchar(200)
)
CREATE TABLE [J1_DGXX] (
    [CID] int PRIMARY KEY,
    [Content] nvarchar(max)
)
CREATE TABLE [J1_StudentInfo] (
    [StudentID] int PRIMARY KEY IDENTITY(1,1),
    [S_Number] nvarchar(50),
    [S_Name] nvarchar(50),
    [S_Class] int
)
CREATE TABLE [J1_CHPJ] (
    [CID] int PRIMARY KEY IDENTITY(1,1),
    [StudentID] int,
    [Term] nvarchar(50),
    [Criterion] nvarchar(200),
    [Pingjia] nvarchar(500)
)
CREATE TABLE [J1_Weiji] (
    [CID] int PRIMARY KEY IDENTITY(1,1),
    [StudentID] int,
    [Title] nvarchar(100),
    [Result] nvarchar(200),
    [Details] nvarchar(max),
    [IDate] datetime,
    [Term] nvarchar(50),
    [UserName] nvarchar(50)
)
CREATE TABLE [J1_YouxBx] (
    [CID] int PRIMARY KEY IDENTITY(1,1),
    [StudentID] int,
    [Title] nvarchar(100),
    [Result] nvarchar(200),
    [Details] nvarchar(max),
    [IDate] datetime,
    [Term] nvarchar(50),
    [UserName] nvarchar(50)
)
CREATE TABLE [J1_CourseScore] (
    [CID] int PRIMARY KEY IDENTITY(1,1),
    [StudentID] int,
    [Term] nvarchar(50),
    [course] nvarchar(50),
    [score] int
)
CREATE TABLE [J1_Pinyu] (
    [CID] int PRIMARY KEY IDENTITY(1,1),
    [StudentID] int,
    [Term] nvarchar(50),
    [Pinyu] nvarchar(max)
)
CREATE TABLE [J1_JZFK] (
    [CID] int PRIMARY KEY IDENTITY(1,1),
    [Term] nvarchar(50),
    [StudentID] int,
    [JZFK] nvarchar(max)
)
-- User 1, the built-in administrator: admin / admin (the password as Oper.MD5 stores it), every right 1-46.
INSERT INTO [J1_User] ([TeacherName], [UserName], [PassWord], [Beizhu], [Purview], [Enter])
VALUES (N'管理员', N'admin', N'21232F297A57A5A743894A0E4A801FC3', N'', N'1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,32,33,34,35,36,37,38,39,40,41,42,43,44,45,46', 0)
INSERT INTO [J1_DGXX] ([CID], [Content]) VALUES (1, N'')
