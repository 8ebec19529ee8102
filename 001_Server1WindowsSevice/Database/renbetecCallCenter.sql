create table customers (customerId int primary key, customerLastOrder nvarchar(4000), customerOrdersCount int not null default 0);
create table calls (callId int primary key, customerId int not null);
create table orders (orderId int primary key, callId int not null, orderText nvarchar(4000), rmBillId int, rmStatus int not null default 0);
create table orderStatus (orderId int not null, orderStatusStartDate nvarchar(50), orderStatusStartTime nvarchar(50), orderStatusEndDate nvarchar(50), orderStatusEndTime nvarchar(50), orderStatus int, orderText nvarchar(4000));
