-- Quotes on T4buyer's inquiries to order from (issue 14): inquiry 149101 quoted by T4supplier (taxed and untaxed
-- packages), inquiry 149102 quoted by T14other; T4buyer's address 149101 (province 1) and invoice title 149101;
-- supplier freight: T4supplier 12.00 to province 1, T14other 8.00 anywhere
DELETE FROM PurchaseHelperSaleOrderPayment WHERE SaleOrderId IN (SELECT SaleOrderId FROM PurchaseHelperSaleOrder WHERE GoodsRecipientAddressId=149101);
DELETE FROM PurchaseOrderItem WHERE SaleOrderId IN (SELECT SaleOrderId FROM PurchaseHelperSaleOrder WHERE GoodsRecipientAddressId=149101);
DELETE FROM PurchaseHelperCustomerPurchaseOrdersTotal WHERE PurchaseHelperCustomerPurchaseOrdersTotalID IN (SELECT ParentSaleOrderId FROM PurchaseHelperSaleOrder WHERE GoodsRecipientAddressId=149101);
DELETE FROM PurchaseHelperSaleOrder WHERE GoodsRecipientAddressId=149101;
DELETE FROM PurchaseHelperQuotationItem WHERE PurchaseHelperQuotationID BETWEEN 149100 AND 149199;
DELETE FROM PurchaseHelperQuotation WHERE PurchaseHelperQuotationID BETWEEN 149100 AND 149199;
DELETE FROM PurchaseHelperInquireListRequired WHERE PurchaseHelperInquireListID BETWEEN 149100 AND 149199;
DELETE FROM PurchaseHelperInquireList WHERE PurchaseHelperInquireListID BETWEEN 149100 AND 149199;
DELETE FROM PurchaseHelperGoodsRecipientAddress WHERE PurchaseHelperGoodsRecipientAddressID IN (149101, 149102);
DELETE FROM PurchaseHelperBillingInfo WHERE PurchaseHelperBillingInfoID = 149101;
DELETE FROM PurchaseHelperSupplierFreight WHERE Owner IN ('T4supplier', 'T14other');
INSERT INTO PurchaseHelperInquireList (PurchaseHelperInquireListID, User_Name, ProductName, CAS, InquiryStatus, InputTime) VALUES
  (149101, 'T4buyer', 'T14订购丙酮', '67-64-1', 1, NOW()), (149102, 'T4buyer', 'T14订购乙醇', '64-17-5', 1, NOW());
INSERT INTO PurchaseHelperInquireListRequired (PurchaseHelperInquireListID, Number, UnitId) VALUES (149101, 500, 4), (149102, 1, 5);
INSERT INTO PurchaseHelperQuotation (PurchaseHelperQuotationID, PurchaseHelperInquireListID, Owner, SupplierNameOfQuatation, DirectSupplierName, DelieryWayId, DelieryWayName, QuotationDate) VALUES
  (149101, 149101, 'T4supplier', 'T4供应有限公司', NULL, 1, '快递', NOW()), (149102, 149102, 'T14other', 'T14其他化工', NULL, 1, '快递', NOW());
INSERT INTO PurchaseHelperQuotationItem (PurchaseHelperQuotationID, Price, Currency, DeliveryDay, Number, UnitId, Qty, IsTax, IsStock, Purity) VALUES
  (149101, 100.00, 'CNY', 3, 500, 4, 2, 1, 1, '99%'), (149101, 95.00, 'CNY', 3, 500, 4, 2, 0, 1, '99%'), (149102, 40.00, 'CNY', 5, 1, 5, 1, 1, 0, 'AR');
INSERT INTO PurchaseHelperGoodsRecipientAddress (PurchaseHelperGoodsRecipientAddressID, Owner, Recipient, Mobile, ProvinceID, CityID, CountyID, Address, IsDefault) VALUES
  (149101, 'T4buyer', 'T14收货人', '13900014001', 1, 1, 1, 'T14路1号', 1), (149102, 'T4buyer', 'T14无区县', '13900014002', 1, 1, 0, 'T14路2号', 0);
INSERT INTO PurchaseHelperBillingInfo (PurchaseHelperBillingInfoID, Owner, BillingType, CompanyName, TaxNumber, IsDefault) VALUES (149101, 'T4buyer', 1, 'T14开票公司', '91000000000014', 1);
INSERT INTO PurchaseHelperSupplierFreight (Owner, ProvinceID, Freight) VALUES ('T4supplier', 1, 12.00), ('T4supplier', 0, 20.00), ('T14other', 0, 8.00);
