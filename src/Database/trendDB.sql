-- The shop's database: the tables and columns Entity Framework maps DataContext's models to,
-- with the rows the program cannot make itself. Prices are DOUBLE so that a price read back
-- equals the price it was written as. There are no foreign-key constraints: deleting an item or
-- a category leaves the rows that name it.
DROP DATABASE IF EXISTS trendDB;
CREATE DATABASE trendDB CHARACTER SET utf8mb4 COLLATE utf8mb4_unicode_ci;
USE trendDB;

CREATE TABLE Users (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(255) NOT NULL,
    Password VARCHAR(255) NOT NULL
);

CREATE TABLE Categories (
    Name VARCHAR(255) NOT NULL PRIMARY KEY
);

CREATE TABLE Items (
    Name VARCHAR(255) NOT NULL PRIMARY KEY,
    Id INT NOT NULL AUTO_INCREMENT UNIQUE,
    Category_Name VARCHAR(255) NOT NULL
);

CREATE TABLE Inventories (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Item_Name VARCHAR(255) NOT NULL,
    BuyingPrice DOUBLE NOT NULL,
    SellingPrice DOUBLE NOT NULL,
    Amount INT NOT NULL
);

CREATE TABLE Customers (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(255) NOT NULL,
    MobileNumber VARCHAR(255) NULL
);

CREATE TABLE BuyBills (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    TotalBuyPrice DOUBLE NOT NULL,
    TotalSellPrice DOUBLE NOT NULL,
    Time VARCHAR(255) NOT NULL,
    Day INT NOT NULL,
    Month INT NOT NULL,
    Year INT NOT NULL
);

CREATE TABLE BuyingBills (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    BuyBill_Id INT NOT NULL,
    Item_Name VARCHAR(255) NULL,
    BuyingPrice DOUBLE NOT NULL,
    SellingPrice DOUBLE NOT NULL,
    Amount INT NOT NULL
);

CREATE TABLE SellBills (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    TotalBuyPrice DOUBLE NOT NULL,
    TotalSellPrice DOUBLE NOT NULL,
    Customer_Id INT NOT NULL,
    Time VARCHAR(255) NOT NULL,
    Day INT NOT NULL,
    Month INT NOT NULL,
    Year INT NOT NULL
);

CREATE TABLE SellingBills (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SellBill_Id INT NOT NULL,
    Item_Name VARCHAR(255) NULL,
    BuyingPrice DOUBLE NOT NULL,
    SellingPrice DOUBLE NOT NULL,
    Amount INT NOT NULL,
    TotalPrice DOUBLE NOT NULL
);

INSERT INTO Users (Name, Password) VALUES ('المدير', 'admin123'), ('البائع', 'seller123');
INSERT INTO Customers (Id, Name, MobileNumber) VALUES (1, 'عميل نقدى', '');
