// The program's own BLL and DAL, which the steps name beside the shared BLL and DAL.
global using UpdateAutomatic.BLL;
global using UpdateAutomatic.DAL;
