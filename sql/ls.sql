-- LS tables outside the CG install: manager ranks and goods categories. Safe to load again.
create table if not exists ls_managerrank (id serial primary key, managerrank varchar default '');
create table if not exists cg_categories (id serial primary key, categories varchar default '', categoriesen varchar default '');
insert into cg_categories (categories, categoriesen)
select v.c, v.e from (values ('办公用品', 'office'), ('计算机设备', 'computer'), ('软件', 'software'), ('家具', 'furniture')) as v(c, e)
where not exists (select 1 from cg_categories where categoriesen = v.e);
